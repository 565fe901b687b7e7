/*
 * Hides its own object on enable during MapviewFreinds game mode.
 */
using UnityEngine;

[System.Serializable]
public class HideFriendsSearch : MonoBehaviour {
	public virtual void OnEnable() {
		if (GlobalControl.CURRENTGAMEMODE == GameMode.MapviewFreinds) gameObject.SetActive(false);
	}
}
