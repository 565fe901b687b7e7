/*
 * Serializable hammer configuration and live state: action options, cocking sound, hinge position,
 * lock flags and logic controller.
 */
using UnityEngine;
[System.Serializable]
public class HammerSpecific
{
	public bool doubleAction;
	public bool canHalfCock;
	public AudioClip cockSound;
	public HingeState hammerState = HingeState.Up;
	public bool locked;
	public bool disengaged;
	[HideInInspector] public LogicHammer logicController;
}
