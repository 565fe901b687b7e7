/*
 * Holds the active weapon in the shared GlobalControl.ACTIVEWEAPON slot. Static methods read and
 * replace it, an instance method clears it and logs a warning, and the component keeps its game
 * object alive across scene loads.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
namespace UnityEngine
{
	[System.Serializable]
	public class ActiveWeaponHandler : UnityEngine.MonoBehaviour
	{
		public virtual void Start()
		{
			// Keeps this handler's object when a new scene loads.
			UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
		}
		public virtual void ClearActiveWeapon()
		{
			UnityEngine.Debug.LogWarning("ClearActiveWeapon() : ActiveWeapon is now null. Call ResetActiveWeapon or SetActiveWeapon to avoid issues.");
			GlobalControl.ACTIVEWEAPON = null;
		}
		public static Weapon GetActiveWeapon()
		{
			return GlobalControl.ACTIVEWEAPON;
		}
		public static void SetActiveWeapon(Weapon newWeapon)
		{
			GlobalControl.ACTIVEWEAPON = newWeapon;
		}
		public static bool CheckActiveWeapon()
		{
			if (GlobalControl.ACTIVEWEAPON != null)
			{
			}
			else
			{
				UnityEngine.Debug.Log(" no active weapon anymore, we should set it here");
			}
			return false;
		}
		public virtual void Main()
		{
		}
	}
}
