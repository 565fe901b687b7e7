/*
 * Declares a serializable enum with three texture size choices: Full, Small and Black.
 */
using UnityEngine;
using System;
[System.Serializable]
public enum TextureSize{
	Full,Small,Black

}
