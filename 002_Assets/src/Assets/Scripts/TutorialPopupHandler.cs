using UnityEngine;

// The text of a tutorial popup, and what its button does when pressed.
[System.Serializable]
public class TutorialPopupHandler : MonoBehaviour
{
	private CompilerGenerated.xi onPress;
	private Boo.Lang.ICallable onPressCallable;

	public virtual void SetPopup(string text, CompilerGenerated.xi pressed, Boo.Lang.ICallable pressedCallable)
	{
		SpriteText popupText = (SpriteText)GetComponentInChildren(typeof(SpriteText));
		if (popupText) popupText.Text = text;
		onPress = pressed;
		onPressCallable = pressedCallable;
	}

	public virtual string GetText()
	{
		SpriteText popupText = (SpriteText)GetComponentInChildren(typeof(SpriteText));
		return popupText ? popupText.Text : string.Empty;
	}

	public virtual void PopupPressed()
	{
		if (onPress != null) onPress();
		if (onPressCallable != null) onPressCallable.Call(new object[0]);
	}
}
