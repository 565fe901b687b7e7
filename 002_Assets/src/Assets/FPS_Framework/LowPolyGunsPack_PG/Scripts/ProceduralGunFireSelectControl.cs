/*
 * Serializable fire selector and safety settings; FireSelectProperties also steps through its
 * selector states and names the current fire mode for display.
 */
using UnityEngine;
[System.Serializable]
public class FireSelectProperties
{

	public AudioClip toggleSound;
	public int currentIndex;
	public FireSelectState[] selectFireStates;
	public FireSelectLogic logicController;

	
	/// <summary>
	/// Moves back and forth through selectFireStates instead of wrapping: at the last index
	/// currentIndex is negated before the increment, so with three states it goes 0, 1, 2, then -1
	/// (returns 1), then 0, then 1. The stored value can be negative, so the absolute value is
	/// returned.
	/// </summary>
	public virtual int GetNewIndex() {
		if (currentIndex >= selectFireStates.Length-1)
			currentIndex *= -1;
		
		currentIndex++;
		return Mathf.Abs(currentIndex);
	}
	
    public virtual string GetFireModeName()
    {
        // Takes the absolute value because GetNewIndex can leave currentIndex negative.
        FireSelectState curFireSelectState = selectFireStates[Mathf.Abs(currentIndex)];
		// Stays null for any fire mode the switch does not handle.
		string fireModeName = null;
		switch (curFireSelectState.fireMode) {
		case FireModes.Full:
			fireModeName = "Full\nAuto";
			break;
		case FireModes.Semi:
			fireModeName = "Semi\nAuto";
			break;
		case FireModes.Safe:
			fireModeName = "Safe";
			break;
		case FireModes.Burst:
			fireModeName = "Burst";
			break;
		}
		return fireModeName;
	}
	
	}

[System.Serializable]
public class FireSelectState
{
	public FireModes fireMode;
	public Transform transNode;
	public bool locksSlide;

	
	
}

[System.Serializable]
public class SafetyProperties
{
	public AudioClip toggleSound;
	public bool safetyEngaged;
	[HideInInspector]public LogicSafety logicController;
	public SafetyFunctions[] safetyStates;
	public SlidePosition requiredSlidePosition = SlidePosition.Void;
}
