/*
 * An empty MonoBehaviour whose Main method has no body.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


[Serializable()]
public class RangeSetupTool : MonoBehaviour
{

    public virtual void Main()
    {
    }
}
