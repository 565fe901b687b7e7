/*
 * Fills an ammunition belt model with shell objects and hides them as ammunition runs out.
 * InitCustom loads the belt prefab for the active weapon's shell type, places one copy under each
 * Z_Belt_ child of Z_BeltRoot, and keeps the copies in beltAmmo. It then registers itself with the
 * simulator weapon manager or the current gun handler, depending on game mode. AdjustBeltAmmo then
 * hides entries from the start of beltAmmo and shows the rest.
 */
using System;
using System.Linq;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
namespace UnityEngine
{
	[System.Serializable]
	public class AmmoBeltHelper : UnityEngine.MonoBehaviour
	{
		public UnityEngine.GameObject[] beltAmmo;
		public virtual void InitCustom()
		{
			Weapon currentWep = GlobalControl.ACTIVEWEAPON;
			// Belt prefabs are loaded from the Ammunition resources folder by shell name plus a
			// _Belt suffix.
			string ammoItemName = GlobalControl.GetShellToUse(currentWep.characteristics.ammunition.ammoType) + "_Belt";
			UnityEngine.GameObject pref = (UnityEngine.GameObject)UnityEngine.Resources.Load("Ammunition/" + ammoItemName);
			UnityScript.Lang.Array newAmmoObjects = new UnityScript.Lang.Array();
			UnityEngine.GameObject frontAmmoSpawnArea = UnityEngine.GameObject.Find("Z_BeltRoot");
			UnityEngine.Component[] frontAmmoObjectItems;
			if (frontAmmoSpawnArea)
			{
				frontAmmoObjectItems = frontAmmoSpawnArea.GetComponentsInChildren(typeof(UnityEngine.Transform));
				int i = 0;
				UnityEngine.Component[] tempArray = frontAmmoObjectItems;
				int _length = tempArray.Length;
				while (i < _length)
				{
					// The name filter skips the root transform, which GetComponentsInChildren also
					// returns.
					if (((UnityEngine.Transform)tempArray[i]).name.Contains("Z_Belt_"))
					{
						UnityEngine.GameObject tempStore = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(pref);
						newAmmoObjects.Add(tempStore);
						tempStore.transform.position = ((UnityEngine.Transform)tempArray[i]).position;
						tempStore.transform.parent = (UnityEngine.Transform)tempArray[i];
					}
					i++;
				}
			}
			// If Z_BeltRoot is missing, the belt stays empty and AdjustBeltAmmo changes nothing.
			beltAmmo = (UnityEngine.GameObject[])newAmmoObjects.ToBuiltin(typeof(UnityEngine.GameObject));
			if (GlobalControl.CURRENTGAMEMODE == GameMode.Simulator || GlobalControl.CURRENTGAMEMODE == GameMode.Menu)
			{
				SimWeaponManager thisWepManager = MenuInterface.selfReference.GetSimWeaponManager();
				if (thisWepManager)
				{
					thisWepManager.SetAmmoBeltHelper(this);
				}
			}
			else
			{
				GlobalControl.CURRENTGUNHANDLER.SetAmmoBeltHelper(this);
			}
		}
		public virtual void AdjustBeltAmmo(int shellsToShow)
		{
			AdjustBeltAmmo(shellsToShow, false);
		}
		public virtual void AdjustBeltAmmo(int shellsToShow, bool forceUpdate)
		{
			// Without forceUpdate, only counts below the belt size do anything, so a full belt is
			// left as it is. With 10 shells and shellsToShow 7, beltsToHide is 3: the first three
			// entries are hidden and the other seven shown. A negative count clamps to hiding all
			// 10.
			if (shellsToShow < beltAmmo.Length || forceUpdate)
			{
				int shellsInBelt = 0;
				int beltsToHide = UnityEngine.Mathf.Clamp(beltAmmo.Length - shellsToShow, 0, beltAmmo.Length);
				int i = 0;
				UnityEngine.GameObject[] tempArray = beltAmmo;
				int _length = tempArray.Length;
				while (i < _length)
				{
					if (shellsInBelt < beltsToHide)
					{
						tempArray[i].GetComponent<UnityEngine.Renderer>().enabled = false;
					}
					else
					{
						tempArray[i].GetComponent<UnityEngine.Renderer>().enabled = true;
					}
					shellsInBelt++;
					i++;
				}
			}
		}
		public virtual void Main()
		{
		}
	}
}
