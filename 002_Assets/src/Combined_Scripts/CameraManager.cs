/*
 * Serializable data pairing a camera transform with a light transform and a field-of-view value.
 */
using UnityEngine;

[System.Serializable]
public class CameraNode
{
	public Transform cameraNode;
	public Transform lightPair;
	public int cameraFOV;
}
