/*
 * Both methods are empty, so attaching this component changes nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class TutorialDisable : MonoBehaviour
{
    public virtual void  Nothing()
    {
    }

    public virtual void  Main()
    {
    }

}
