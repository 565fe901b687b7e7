/*
 * Deactivates its own object on every enable, overwriting any assigned buttonToHide first.
 */
using UnityEngine;

[System.Serializable]
public class HideOnEnable : MonoBehaviour {
	public GameObject buttonToHide;
	public bool isFacebookButton;
	
	public virtual void OnEnable() {
		buttonToHide = gameObject;
		buttonToHide.SetActive(false);
	}
}
