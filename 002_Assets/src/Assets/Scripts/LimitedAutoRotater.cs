/*
 * Rotates the object back and forth: each frame it turns by directionVector scaled by the cosine
 * of the time since Init multiplied by frequency.
 */
using UnityEngine;

[System.Serializable]
public class LimitedAutoRotater : MonoBehaviour
{
	public Vector3 directionVector;
	
	public Vector3 rotationMultiplier;
	public float frequency;
	public float startTime;
	
	// Just Default - We're being called by someone else
	public LimitedAutoRotater ()
	{
		frequency = 1.0f;
	}

	public virtual void Init ( Vector3 suppliedDirection, float suppliedFrequency )
	{
		startTime = Time.time;
		directionVector = suppliedDirection;
		frequency = suppliedFrequency;
	}

	public virtual void Update ()
	{
		// The cosine keeps the rate between minus and plus directionVector; with frequency 1, the
		// swing repeats every 2π seconds.
		rotationMultiplier = directionVector * Mathf.Cos((Time.time - startTime) * frequency);
		transform.Rotate(rotationMultiplier * Time.deltaTime);
	}

	public virtual void Main ()
	{
	}
}
