/*
 * Holds how a camouflage is applied to one gun: blend values, material, diffuse and specular
 * names, and shader names. The constructor stores both arrays by reference.
 */
using UnityEngine;

[System.Serializable]
public class CamouflageSetting 
{
    public string camoGunName;
    public float[] camoBlend;
    public string camoMaterial;
    public string diffuseName;
    public string specularName;
    public string[] camoShader;
    public CamouflageSetting(string camoGunName, float[] camoBlend, string camoMaterial, string diffuseName, string specularName, string[] camoShader)
    {
        this.camoGunName=camoGunName;
        this.camoBlend=camoBlend;
        this.camoMaterial=camoMaterial;
        this.diffuseName=diffuseName;
        this.specularName=specularName;
        this.camoShader= camoShader;
    }
}
