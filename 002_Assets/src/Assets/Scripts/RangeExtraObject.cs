/*
 * On Awake, registers its GameObject with the current range handler, tagged with the marksman
 * flag.
 */
using UnityEngine;

[System.Serializable]
public class RangeExtraObject : MonoBehaviour {
    public bool isForMarksman;
    
    public virtual void Awake () {
        GlobalControl.CURRENTRANGEHANDLER.AddExtraObject(this.gameObject,isForMarksman);
    }//end Awake
}
