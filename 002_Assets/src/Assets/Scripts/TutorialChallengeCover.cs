/*
 * An empty component whose two methods have no body, adding no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class TutorialChallengeCover : MonoBehaviour
{
    public virtual void  Nothing()
    {
    }

    public virtual void  Main()
    {
    }

}
