/*
 * Keeps a separate camera tagged SkyboxCamera aligned with the camera this script is on. Awake
 * looks up the tagged camera once; LateUpdate then copies rotation and field of view each frame,
 * after that frame's Update calls have run.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


//found a loose skybox camera and used this ot link it to the main view

[Serializable()]
public class SkyboxHandler : MonoBehaviour
{

    private Camera skyBoxCam;
    private Transform skyBoxTrans;

    public virtual void Awake()
    {

        if (GameObject.FindWithTag("SkyboxCamera"))
        {
            this.skyBoxTrans = GameObject.FindWithTag("SkyboxCamera").transform;
            this.skyBoxCam = this.skyBoxTrans.gameObject.GetComponent<Camera>();
        }
        else
        {
            GlobalControl.DebugShow("SkyboxHandler was unable to find a skybox camera");
        }
    }

    public virtual void LateUpdate()
    {
        // Skipped when Awake found no tagged camera.
        if (this.skyBoxTrans)
        {
            this.skyBoxTrans.rotation = this.transform.rotation;
            this.skyBoxCam.fieldOfView = this.GetComponent<Camera>().fieldOfView;
        }
    }

    public virtual void Main()
    {
    }

}
