/*
 * Prepares a weapon model's bolt, lever and ejection cover for the current game mode, then removes
 * itself. In Menu and Simulator modes it destroys the range-only bolt and lever. In every other
 * mode it opens the ejection cover and destroys the regular bolt and lever instead.
 */
using UnityEngine;

[System.Serializable]
public class Range_M3Init : MonoBehaviour {

    public virtual void InitCustom () {
        bool doesGetDestroyed = false;
        switch(GlobalControl.CURRENTGAMEMODE){
        case GameMode.Menu:
            doesGetDestroyed = true;
            break;
        case GameMode.Simulator:
            doesGetDestroyed = true;
            break;
        default :
            doesGetDestroyed = false;
            break;
        }
        if(doesGetDestroyed){
            Destroy(GameObject.Find("Z_Bolt_Range"));
            Destroy(GameObject.Find("Z_Lever_Range"));
        }//end
        else{
            // Copies only the marker's z angle onto the cover, keeping the cover's own x and y
            // angles.
            float temprot = GameObject.Find("Z_EjectionCoverMaxRot").transform.eulerAngles.z;
            Vector3 tempVect = GameObject.Find("Z_EjectionCover").transform.eulerAngles;
            tempVect.z = temprot;
            GameObject.Find("Z_EjectionCover").transform.eulerAngles = tempVect;
            Destroy(GameObject.Find("Z_Bolt"));
            Destroy(GameObject.Find("Z_Lever"));
        }
        // Destroys only this component, not its GameObject.
        Destroy(this);
    }//end InitCustom
}
