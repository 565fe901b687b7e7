/*
 * Tracks a selected flag and temporarily replaces a SpriteText's text, restoring the saved text
 * and removing itself when disabled.
 */
using UnityEngine;

[System.Serializable]
public class SelectionHelper : MonoBehaviour{
    private bool isSelected = false;

    private SpriteText spriteText;
    private string originalText;

    public virtual void Select(){
        isSelected = true;
    }
    public virtual void TextChange(SpriteText textObject, string textToDisplay){
        originalText = textObject.Text;
        spriteText = textObject;
        textObject.Text = textToDisplay;
        textObject.Unclip();
    }
    public virtual void Deselect(){
        isSelected = false;
    }
    public virtual bool GetSelectionStatus(){
        return isSelected;
    }

    public virtual void OnDisable (){
        // Expects TextChange to have run first; otherwise spriteText is still null here.
        spriteText.Text = originalText;
        Destroy(this);
    }
}
