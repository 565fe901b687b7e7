/*
 * Declares two serializable enums, one naming touch control kinds and one naming what a touch hit.
 */
using UnityEngine;

[System.Serializable]
public enum TouchControlType{
	button,joystick,slider
}
[System.Serializable]
public enum TouchHit{
	Weapon,GUI,Attachment,Nothing,WeaponCase
}
