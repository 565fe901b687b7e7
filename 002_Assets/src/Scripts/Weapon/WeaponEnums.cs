/*
 * Enumerations for the simulator's gun mechanics: directions of moving parts, slide, chamber and
 * hinge states, fire modes with their animations and outcomes, and magazine, magazine-sound and
 * stock kinds. LogicHammer keeps its hammer's position as a HingeState.
 */
using UnityEngine;

[System.Serializable]
public enum Direction{
	None,Up,Down,Left,Right,Barrel,Stock,Magazine
}
[System.Serializable]
public enum SlidePosition{
	Returned,Moving,Extended,Void
}
[System.Serializable]
public enum ChamberState{
	Empty,Loaded,Fired
}
[System.Serializable]
public enum HingeState{
	Up,Moving,Down
}
[System.Serializable]
public enum FireModes{
	None,Safe,Semi,Burst,Full
}
[System.Serializable]
public enum FireAnimation{
	Fire,EmptyFire,DryFire,EndFire
}
[System.Serializable]
public enum FireReturn{
	DidNotFire,Fired
}
[System.Serializable]
public enum MagazineType{
	Generic,Side,Top,Hinged,Stripper,Shotgun
}
[System.Serializable]
public enum MagazineSound{
	MagIn,MagOut,MagBump,LidOpen,LidClose
}
[System.Serializable]
public enum StockType{
	Sliding,Rotating,Animated
}
