using UnityEngine;

// The text of a tutorial popup.
[System.Serializable]
public class TutorialPopupHandler : MonoBehaviour
{
	public virtual void SetPopup(string text)
	{
		SpriteText popupText = (SpriteText)GetComponentInChildren(typeof(SpriteText));
		if (popupText) popupText.Text = text;
	}
}
