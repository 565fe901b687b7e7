using UnityEngine;
using System;

[System.Serializable]
public class BarrelExtension{
    public Transform root;
    public Transform endMarker;
    public GameObject mesh;
    public Vector3 barrelOffset;

    public BarrelExtension(Transform rootNode){
        this.root = rootNode;
        this.endMarker = rootNode.Find(rootNode.name.Replace("A_Barrel","Z_BarrelEnd"));
        this.mesh = rootNode.Find(rootNode.name.Replace("A_","M_")).gameObject;
        this.barrelOffset = endMarker.position;
    }
    public BarrelExtension(Transform rootNode,float suppressorOffset){
        this.root = rootNode;
        this.endMarker = rootNode.Find(rootNode.name.Replace("A_Barrel","Z_BarrelEnd"));
        this.mesh = rootNode.Find(rootNode.name.Replace("A_","M_")).gameObject;
        this.barrelOffset = endMarker.position-new Vector3(0,0,suppressorOffset);
    }
}//end Class BarrelExtension

[System.Serializable]
public class CamoItem{
    public GameObject item;//the weapon or other item which is camoed
    public Material[] itemMaterials; //material(s) of that item
    public Shader referenceShader;//original Shader which held all textures when weapon was first loaded
    public CamoItem(GameObject item,Material[] itemMaterials, Shader refShader) {
        this.item = item;
        this.itemMaterials = itemMaterials;
        this.referenceShader = refShader;
    }

    //RemoveCamouflage(): revert the item back to it's original standard shader, thus discarding the camo texture in _CamoTex
    public virtual void RemoveCamouflage () {
        foreach(Material thisMaterial in itemMaterials){
            thisMaterial.shader = this.referenceShader;
            Debug.Log("SimGUIFUNCTION RemoveCamouflage !!!! Setting the reference shader, does this need to handle the blend and texture now?");
        }
    }//end RemoveCamouflage

    //UpdateCamouflageTexture(Sky, .5) //SIMGUI USES A BLEND INPUT OF 0 TO 1
    public virtual void UpdateCamouflageTexture (Texture2D camouflageTexture, float blendSetting) {
        foreach(Material thisMaterial in itemMaterials){
            Debug.Log(" thisMaterial.name is "+thisMaterial.name+" Setting it's camo now");
            thisMaterial.SetTexture("_CamoTex", camouflageTexture);
            thisMaterial.SetFloat("_Blend", blendSetting);
        }
    }//end UpdateCamouflageTexture

    //UpdateCamouflageTiling()
    public virtual void UpdateCamouflageTiling (float newTiling) {
        foreach (Material thisMaterial in itemMaterials) {
            thisMaterial.SetTextureScale("_CamoTex", new Vector2(newTiling,newTiling));
        }
    }//end UpdateCamouflageTiling
}//end Class CamoItem

[System.Serializable]
public class Indicator{
    public GameObject indRoot;
    public GameObject indSelEmp;//Selected and Empty
    public GameObject indSelOcc;//Selected and Occupied
    public GameObject indUnsEmp;//Not selected and Empty
    public GameObject indUnsOcc;//Not selected and Occupied
    public GameObject indLocked;//Not Available
    public SphereCollider indCollider;//so they can be selected?
    public Transform attachPoint;
    public GameObject attachedObject;
    public string attachName;
    public bool pointUnlocked;

    public virtual void CacheMyIndicators () {
        var indRootTransform = indRoot.transform;
        indSelEmp = indRootTransform.Find("SelEmpty").gameObject;
        indSelOcc = indRootTransform.Find("Sel").gameObject;
        indUnsEmp = indRootTransform.Find("UnselEmpty").gameObject;
        indUnsOcc = indRootTransform.Find("Unsel").gameObject;
        indLocked = indRootTransform.Find("Locked").gameObject;
    }//end CacheMyIndicators

    public virtual void ResetIndicator () {
        indRoot.SetActive(true);
        indCollider.enabled = true;
        indSelEmp.SetActive(false);
        indSelOcc.SetActive(false);
        indUnsEmp.SetActive(false);
        indUnsOcc.SetActive(false);
        indLocked.SetActive(false);
    }//end ResetIndicator

    public virtual void DisableIndicator () {
        ResetIndicator();
        indRoot.SetActive(false);
        indCollider.enabled = false;
    }//end DisableIndicator

    public virtual void ShowSelected () {
        if (pointUnlocked) {
            if (attachedObject) {
                indSelOcc.SetActive(true);
            }
            else {
                indSelEmp.SetActive(true);
            }
        }
        else {
            ShowLocked();
        }
    }//end ShowSelected

    public virtual void ShowUnselected () {
        if (pointUnlocked) {
            if (attachedObject) {
                indUnsOcc.SetActive(true);
            }
            else {
                indUnsEmp.SetActive(true);
            }
        }
        else {
            ShowLocked();
        }
    }//end ShowUnselected

    public virtual void ShowLocked () {
        indCollider.enabled = false;
        indLocked.SetActive(true);
    } //end ShowLocked
}//end Class Indicator

[System.Serializable]
public class AttachmentIndicator : Indicator{
    public Attachment attachment;
}//end Class AttachmentIndicator

[System.Serializable]
public class UpgradeIndicator : Indicator{
    public UpgradeAttachment attachment;
    public AttachmentIndicator[] attachIndicators;
    public UpgradeAttachment[] compatibleUpgrades;
    public UpgradeAttachment[] meshSwapUpgrades;
    public GameObject attachedMesh;

    public bool isWarsaw;
    public Transform warsawMount;
}//end Class UpgradeIndicator
