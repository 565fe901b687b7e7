/*
 * Serializable shell settings: drop sound timing and clips for spent casings, plus the velocity,
 * deviation and spin given to ejected shells.
 */
using UnityEngine;
[System.Serializable]
public class AmmoProperties
{

	public float soundDropDelay = 1;
	public float soundDropDeviation = 0.2f;
	public bool autoLoadSounds = true;
	public AudioClip[] soundDrop;
	public SimShellManager logicController;
}

[System.Serializable]
public class EjectionProperty
{
	public Vector3 shellVelocity = new Vector3(-70,80,180);
	public float emptyShellDeviation;
	public float velocityDeviation = 70;
	public Vector3 randomRotSpeed = new Vector3(210,300,300);

	/// <summary>
	/// Replaces all four initializer defaults with the given values.
	/// </summary>
	public EjectionProperty(Vector3 shellVelocity,float emptyShellDeviation,float velocityDeviation, Vector3 randomRotSpeed)
	{
		this.shellVelocity = shellVelocity;
		this.emptyShellDeviation = emptyShellDeviation;
		this.velocityDeviation = velocityDeviation;
		this.randomRotSpeed = randomRotSpeed;
	}
}
