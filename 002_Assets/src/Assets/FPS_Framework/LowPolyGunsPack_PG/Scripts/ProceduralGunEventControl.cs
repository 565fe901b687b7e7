/*
 * Serializable data holders for a procedural gun: fire sound clips, slide tuning and live slide
 * state, a rank record, and the conditions a tutorial step checks. Besides the Rank constructor
 * they hold only fields, so the code that reads and changes them sits elsewhere.
 */
using UnityEngine;
[System.Serializable]
public class FireSoundsGroup
{
	public AudioClip fire;
	public AudioClip emptyFireSound;
	public AudioClip suppressed;
	public float pitchVariation;
	public AudioClip empty;

}

[System.Serializable]
public class SlideSpecific 
{
	public SlidePosition position = SlidePosition.Returned;
	public bool lockOnExtension;
	public bool springs = true;
	[HideInInspector]public bool canSpring = true;
	[HideInInspector] public LogicSlide logicController;
	public AudioClip leverToggleSound;
	public AudioClip soundExtended;
	public AudioClip soundReturned;
	public AudioClip soundLocked;
	public HingeState leverState = HingeState.Down;
	public bool canSlide;
	public bool slideLocked;
	public bool locked;
	public bool boltCycled;
	public bool releaseEngaged;
	public float swipeResistance = 0.05f;
	public bool lerpAnimation;
	public float leverAngleMultiplier = 300;
	/// <summary>
	/// Default offset applied to the slide's movement bounds, negative on the first axis and
	/// slightly positive on the second.
	/// </summary>
	public Vector2 slideBoundsOffset = new Vector2(-0.1f,0.01f);
	public bool cycleFromSwipe;
	public Direction hingeDirection = Direction.None;
}

[System.Serializable]
public class Rank 
{
	public string shortName;
    public string longName;
    public int rankIndex;
	
	
	public  Rank(string shortname,string longname, int index) {
		shortName = shortname;
		longName = longname;
		rankIndex = index;
	}
}

[System.Serializable]
public class TutorialStep 
{
	/// <summary>
	/// Starts as an empty string, so the text is never null before a value is assigned.
	/// </summary>
	public string stepText = string.Empty;
    public TutorialStepType stepType;
	
	
	/// <summary>
	/// The only requirement flag that defaults to true, so a new step asks for ammo unless cleared.
	/// </summary>
	public bool requiresAmmo = true;
	public bool requiresAntiAmmo;
	
	
	public bool requiresChamberState;
	public ChamberState[] requiredChamberStates;
	
	public bool requiresSlideState;
	public SlidePosition[] requiredSlideStates;
	
	public bool requiresHammerState;
	public HingeState[] requiredHammerStates;
	
	
	public bool requireRelease;
	public bool requireAntiRelease;
	public bool requireNotFireTap;
	
	
	public int requiresAtLeastRoundsFired;
	
	
	public bool requiresNewMagazine;
}
