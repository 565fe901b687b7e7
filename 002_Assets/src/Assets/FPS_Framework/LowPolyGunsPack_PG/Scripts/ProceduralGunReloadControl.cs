/*
 * Serializable magazine reload settings: magazine type, eject and reset directions, drag
 * resistance, lid access and the magazine's current slide position.
 */
using UnityEngine;

[System.Serializable]
public class ReloadProperties
{
	public MagazineType magazineType = MagazineType.Generic;
	public Direction ejectDirection = Direction.Down;
	public Direction resetDirection = Direction.Up;
	public float dragResistance = 0.25f;
	public bool lidAccessedMag;
	public SlidePosition magazineState = SlidePosition.Returned;
	public bool angleDropTowardThreshold;
}
