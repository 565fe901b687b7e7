/*
 * Serializable value type holding camoTexture, camoName and camoNumber, which its Camouflage
 * method sets together in one call.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
namespace UnityEngine
{
	[System.Serializable]
	public struct Camouflages
	{
		public string camoTexture;
		public string camoName;
		public int camoNumber;
		/// <summary>
		/// As a struct method, this only changes the copy it is called on.
		/// </summary>
		public void Camouflage(string camoTexture, string camoName, int camoNumber)
		{
			this.camoTexture = camoTexture;
			this.camoName = camoName;
			this.camoNumber = camoNumber;
		}
	}
}
