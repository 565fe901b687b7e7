/*
 * Holds inspector-set values for ejected shells: ammo type and count, launch velocity, deviation,
 * random spin, and drop-sound timing and clips. Start and Update do nothing, so the fields are
 * plain data.
 */
using UnityEngine;

[System.Serializable]
public class ShellProperties : MonoBehaviour{

    public AmmoTypes ammoToUse;
    public int ammoToCreate = 10;

    public Vector3 shellVelocity=new Vector3(-70,80,180);
    public float emptyShellDeviation = 0.0f;
    public float velocityDeviation=70;
    public Vector3 randomRotSpeed=new Vector3(210,300,300);
    public float soundDropDelay=1.0f;
    public float soundDropDeviation=0.2f;
    public bool autoLoadSounds=true;
    public AudioClip[] soundDrop;
    public SimShellManager logicController;

    public virtual void Start() {
    }//end Start

    public virtual void Update() {
    }//end Update
}
