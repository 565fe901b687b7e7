/*
 * Names ten tutorial step kinds, numbered 0 to 9 in declaration order.
 */
using UnityEngine;

[System.Serializable]
public enum TutorialStepType{
	Slide,SlideBack,SlideForward,HandleUp,HandleDown,Fire,Reload,ShotgunReload,SlideRelease,SlidingFire
}
