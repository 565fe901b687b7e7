/*
 * Enumerations for the shooting range: target movement and falling states, destructible objects
 * and how often they break, ways to disable things, and GimpAction's three ways to put an object
 * out of use. NominatedIconType has no entries, so only its default 0 exists.
 */
using UnityEngine;

[System.Serializable]
public enum TargetMoveType{
	Stop,PingPong,Drop
}
[System.Serializable]
public enum TargetFallingState{
	NotFalling,Falling_Active,Falling_Destroyed,Fallen_Revive
}
[System.Serializable]
public enum DestructibleType{
	Apple,BeerBottle,Pineapple,Pumpkin,Watermelon
}
[System.Serializable]
public enum BreakFrequency{
	Never,Sometimes,Normal,RetainStructure
}
[System.Serializable]
public enum DisableType{
	BecomeInactive,DisableFunction
}
[System.Serializable]
public enum MiscType{
	Generic
}
[System.Serializable]
public enum NominatedIconType{
}
[System.Serializable]
public enum SimpleMovement{
	Move,Rotate,Loop,PingPong
}
[System.Serializable]
public enum GimpAction{
	disable,deactivateRenderer,destroy
}
