using UnityEngine;

// The tutorial's progress: the stage reached (kept as "TutorialStage"). The tutorial's steps were laid out in the
// menu scene, which is not in the project, so there is no step to start for a stage.
[System.Serializable]
public class TutorialHandler : MonoBehaviour
{
	public int tutorialEventIndex;

	public virtual void CheckActivation()
	{
		if (GlobalControl.debugDisplay) Debug.Log("Tutorial stage " + tutorialEventIndex + " checked in " + GlobalControl.CURRENTGAMEMODE);
	}
}
