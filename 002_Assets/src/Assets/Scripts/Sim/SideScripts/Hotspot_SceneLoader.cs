/*
 * Swaps in the active weapon's simulator control. Awake caches the menu interface and starts a
 * coroutine that removes any existing LocalControl object. After one frame, it spawns the weapon's
 * SimControl prefab as a child of this object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SimSceneLoader : MonoBehaviour
{
	private MenuInterface menuInterface;
	
	public virtual void  Awake ()
	{
		menuInterface = (MenuInterface) GameObject.Find ("/UI-Master").GetComponent (typeof(MenuInterface));
		StartCoroutine (LoadGun());
	}

	public virtual IEnumerator  LoadGun ()
	{
		GameObject localControl = GameObject.FindWithTag ("LocalControl");

		if (localControl) {
			((SimManager) localControl.GetComponent (typeof(SimManager))).LockInput (true);
			Destroy (localControl);
			Resources.UnloadUnusedAssets ();
		}

		// Waiting one frame lets the old control finish being destroyed before the new one
		// appears.
		yield return null;

		string shortNameOfWeapon = null;
		if (GlobalControl.ACTIVEWEAPON != null) {
			// An alternate weapon loads its source weapon's prefab, but the instance is named
			// after the alternate's own short name.
			if (GlobalControl.ACTIVEWEAPON.isAlternate)
				shortNameOfWeapon = GlobalControl.ACTIVEWEAPON.sourceWeapon.shortNameOfItem;
			else shortNameOfWeapon = GlobalControl.ACTIVEWEAPON.shortNameOfItem;

			string newWeaponPath = "Guns/" + GlobalControl.ACTIVEWEAPON.packPath + "/SimControl_" + shortNameOfWeapon;
			GameObject controlObject = (GameObject) Instantiate (Resources.Load (newWeaponPath));
			controlObject.name = "SimControl_" + GlobalControl.ACTIVEWEAPON.shortNameOfItem;
			controlObject.transform.parent = gameObject.transform;
		}
	}
}
