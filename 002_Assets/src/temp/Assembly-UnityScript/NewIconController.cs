/*
 * Has only two empty methods, so attaching it adds no behaviour.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
namespace UnityEngine
{
	[System.Serializable]
	public class NewIconController : UnityEngine.MonoBehaviour
	{
		public virtual void Nothing()
		{
		}
		public virtual void Main()
		{
		}
	}
}
