/*
 * Flags for what one safety position engages, decocks or locks.
 */
using UnityEngine;
[System.Serializable]
public class SafetyFunctions
{
	public bool engagesSafety = true;
	public bool decocks;
	public bool locksSlide;
	public bool locksHammer;
	public bool disengagesHammer;
}
