using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


[Serializable()]
public class SpawnHandler : MonoBehaviour
{
    public TargetType targetType; //type of target to spawn	
    public DestructibleType destructibleType; //which type of destructible
    public bool randomDestructable;
    public bool fruitBounce; //bounce up on destruction
    public bool destroyOnCollision;

    public int targetHealth; //points

    //target movement
    public bool targetMustMove; //whether target must be destroyed while moving or can be destroyed when not moving
    public bool targetHasMovement; //whether target moves or not
    public Vector3 targetMoveOffset; // direction (and amount)
    public float targetMoveSpeed; // move speed
    public TargetMoveType targetMovementEndAction; // action at end of move

    public Color editorColour; //editor colour
    public GameObject[] multiTargets;

    //random sprite text popups

    public bool randomPopup;

    public SpawnHandler()
    {
        this.randomDestructable = true;
        this.targetHealth = 100;
        this.targetMoveSpeed = 1f;
        this.editorColour = new Color(1f, 0f, 0f, 0.5f);
    }

    public virtual void OnDrawGizmos()
    {
        Gizmos.color = this.editorColour;
        Gizmos.DrawCube(this.transform.position, new Vector3(0.5f, 0.5f, 0.5f));
        Gizmos.color = new Color(1f, 1f, 0f, 1f);

        if (this.targetHasMovement)
        {
            Gizmos.DrawLine(this.transform.position, this.transform.position + this.targetMoveOffset);
            Gizmos.color = new Color(1f, 1f, 0f, 0.5f);
            Gizmos.DrawCube(this.transform.position, new Vector3(0.25f, 0.25f, 0.25f));
            Gizmos.color = new Color(1f, 0.5f, 0f, 0.5f);
            Gizmos.DrawCube(this.transform.position + this.targetMoveOffset, new Vector3(0.25f, 0.25f, 0.25f));
        }

    }

    public virtual void Main()
    {
    }

}
