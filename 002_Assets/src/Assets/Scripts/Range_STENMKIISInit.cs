/*
 * Opens the ejection cover to its marker's z angle, destroys the regular bolt and lever, then
 * removes this component.
 */
using UnityEngine;

[System.Serializable]
public class Range_STENMKIISInit : MonoBehaviour {

    public virtual void InitCustom(){
        float temprot = GameObject.Find("Z_EjectionCoverMaxRot").transform.eulerAngles.z;
        Vector3 tempVect = GameObject.Find("Z_EjectionCover").transform.eulerAngles;
        tempVect.z = temprot;
        GameObject.Find("Z_EjectionCover").transform.eulerAngles = tempVect;
        Destroy(GameObject.Find("Z_Bolt"));
        Destroy(GameObject.Find("Z_Lever"));
        Destroy(this);
    }//end InitCustom
}
