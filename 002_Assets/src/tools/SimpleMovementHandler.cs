using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


[Serializable()]
public class SimpleMovementHandler : MonoBehaviour
{

    public SimpleMovement movementType; // what type of movement
    public float rotateSpeed; // speed to RotateType

    public float movementSpeed = 5f;
    public Vector3 movementDirection; //axis for movement
    public float movementTime = 2f; //value to go to PingPangType
    private float localTime = 0f; //internal timer

    private Vector3 startPos; // stored starting position for loop type
    private ParticleSystem particles; //particle system to test for looped movement


    public virtual void Start()
    {
        switch (this.movementType)
        {
            case SimpleMovement.Loop:
                this.startPos = this.transform.localPosition;
                this.particles = (ParticleSystem)this.gameObject.GetComponent(typeof(ParticleSystem));
                break;
        }
    }

    public virtual void Update()
    {
        //one global step for local timer
        this.localTime += Time.deltaTime;

        if (this.particles)
        {
            this.particles.enableEmission = true;
        }
        switch (this.movementType)
        {
            case SimpleMovement.Rotate:
                this.transform.Rotate(0f, 0f, Time.deltaTime * this.rotateSpeed);
                break;
            case SimpleMovement.PingPong:

                //one global move to this non lerp type
                this.transform.Translate(this.movementDirection * (this.movementSpeed * Time.deltaTime));

                //change direction
                if (this.localTime > this.movementTime)
                {
                    this.movementSpeed = -(this.movementSpeed);
                    this.localTime = 0;
                }
                break;
            case SimpleMovement.Loop:

                //test timer to reset local positions
                if (this.localTime > this.movementTime)
                {
                    if (this.particles)
                    {
                        this.particles.enableEmission = false;
                    }
                    this.transform.localPosition = this.startPos;
                    this.localTime = 0;
                }

                //one global move to this non lerp type
                this.transform.Translate(this.movementDirection * (this.movementSpeed * Time.deltaTime));
                break;
            case SimpleMovement.Move:

                //one global move to this non lerp type
                this.transform.Translate(this.movementDirection * (this.movementSpeed * Time.deltaTime));
                break;
        }
    }

    public virtual void Main()
    {
    }

}
