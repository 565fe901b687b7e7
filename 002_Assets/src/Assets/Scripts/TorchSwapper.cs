/*
 * Registers the object with NightController at startup as a directional light, a torch light, or a
 * renderer whose materials can be swapped. For a renderer, it caches the starting shared materials
 * so TorchToggle can switch between those and torchMaterials. If the torch state is already on, it
 * swaps immediately. An object with neither light flag and no renderer logs a warning and removes
 * this component.
 */
using System;
using UnityEngine;

/*
 * Swap the material of the object on game startup or when the torch state is toggled
 * Add requisite lights to the nightController
 */

[Serializable]
public class TorchSwapper : MonoBehaviour
{
    Material[] originalMaterials;
    public Material[] torchMaterials;
    public bool directionLight;
    public bool torchLight;
    int i20;

    // Use this for initialization
    public virtual void Start()
    {
        if (directionLight)
        {
            NightController.AddDirLight(gameObject.GetComponent<Light>());
        }
        else if (torchLight)
        {
            NightController.AddTorchLight(gameObject.GetComponent<Light>());
        }
        else if (!gameObject.GetComponent<Renderer>())
        {
            Debug.LogWarning(gameObject.name + " does not have a renderer attached and is trying to initliase TorchSwapper, abort!");
            Destroy(this);
        }
        else
        {
            // The cache must be filled before any toggle, because toggling off restores exactly
            // this array.
            originalMaterials = gameObject.GetComponent<Renderer>().sharedMaterials;

            NightController.AddTorchObj(this);
            if (NightController.GetTorchState() && !directionLight && !torchLight)
            {
                TorchToggle(true);
            }
        }


    }

    /// <summary>
    /// A true state applies torchMaterials and a false state restores the array cached in Start.
    /// </summary>
    public virtual void TorchToggle(bool state)
    {
        if (state)
        {
            gameObject.GetComponent<Renderer>().sharedMaterials = torchMaterials;
        }
        else
        {
            gameObject.GetComponent<Renderer>().sharedMaterials = originalMaterials;
        }

    }



    public virtual void  Main()
    {
    }

}
