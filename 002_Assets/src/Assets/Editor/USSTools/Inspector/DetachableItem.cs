/*
 * On Start, reparents this object under "Z_<parentToFind>" inside the active weapon's Z_Weapon
 * hierarchy beneath the SimManager, logging a warning if that node is missing.
 */
using UnityEngine;

[System.Serializable]
public class DetachableItem : MonoBehaviour {
	public string parentToFind;
	private SimManager controller_simManager;

	public void Start() {
		//Find where to place the item
		controller_simManager = GameObject.FindWithTag("LocalControl").GetComponent(typeof(SimManager)) as SimManager;
		// For example, shortNameOfItem "X" and parentToFind "Rail" give the path
		// "X/Z_Weapon/Rail/Z_Rail".
		Transform t = controller_simManager.transform.Find(GlobalControl.ACTIVEWEAPON.shortNameOfItem + "/Z_Weapon/" + parentToFind + "/Z_" + parentToFind);
		if(t) gameObject.transform.parent = t;
		else Debug.LogWarning(" We couldn't find where to place the item controls");
	}
}
