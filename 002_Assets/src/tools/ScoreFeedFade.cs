/*
 * Fades the SpriteText on this object from opaque to transparent over a set number of seconds.
 * Init, run from Awake and ResetFeed, restores full opacity and starts the fade; Update lowers
 * alpha each frame until it reaches zero, then stops.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


//fades sprite text over an elapsed time period

[Serializable()]
public class ScoreFeedFade : MonoBehaviour
{

    private float scrollDuration;
    private bool isInit;

    private float currentAlpha;


    public ScoreFeedFade()
    {
        this.scrollDuration = 1.5f; //duration in seconds for fade 
    }

    public virtual void Awake()
    {
        this.Init(1f);
    }

    public virtual void Init(float useDura)
    {
        this.currentAlpha = 1;
        SpriteText spriteText = (SpriteText)this.gameObject.GetComponent(typeof(SpriteText));
        Color colour = spriteText.Color;
        colour.a = 1;
        spriteText.Color = colour;
        this.scrollDuration = useDura;
        this.isInit = true;
    }

    public virtual void Update()
    {
        if (isInit)
        {
            if (currentAlpha > 0)
            {
                // Each frame removes its share of the duration: with 1 second and 0.02 s frames,
                // alpha drops 0.02 per frame and passes zero after about 50 frames, possibly
                // ending slightly below zero.
                currentAlpha -= (Time.deltaTime / scrollDuration);
                SpriteText spriteText = (SpriteText)this.gameObject.GetComponent(typeof(SpriteText));
                Color colour = spriteText.Color;
                colour.a = currentAlpha;
                spriteText.Color = colour;
            }
            else
            {
                isInit = false;
            }
        }
    }

    public virtual void ResetFeed()
    {
        this.Init(1f);
    }

    public virtual void Main()
    {
    }

}
