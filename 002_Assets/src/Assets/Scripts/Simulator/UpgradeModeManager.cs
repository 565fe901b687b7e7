using UnityEngine;

// The upgrade ribbon: a touch on an attachment point of the gun opens that point's category on it.
[System.Serializable]
public class UpgradeModeManager : MonoBehaviour
{
	public string activeCategory = string.Empty;

	public virtual void TouchCategorySelected(string category)
	{
		activeCategory = category;
	}
}
