using UnityEngine;

/// <summary>
/// RangeExtrasHandler.cs
/// 
/// This handles turning on and off items in the range that have no synchronous components necessary for their existence,
/// but rather serve to add atmosphere and set the backdrop for the scene
/// </summary>

[System.Serializable]
public class RangeExtrasHandler : MonoBehaviour
{

	public MiscType miscType 	 = MiscType.Generic;
	public DisableType disableType 	 = DisableType.BecomeInactive;
	
#region DisableStatistics

    /// <summary>
    /// INFO REPORTED TO THE RANGE HANDLER WHEN THIS OBJECT IS HIT
    /// </summary>

    public string miscInfo = "light";

    /// <summary>
    /// PARTCILE CONTROL
    /// </summary>

    public ParticleSystem particleEffect;

    /// <summary>
    /// AUDIO CONTROL
    /// </summary>
    
    public AudioClip audioClip;

    /// <summary>
    /// EXTRAS TO DISABLE - I.E. TO REGISTER A LIGHT GOING OUT, DISABLE A BULB FIXTURE AND A GLOW SPRITE ON TOP THAT GOES AWAY
    /// </summary>
    public GameObject[] extraDisable;
	
	public int hitsBeforeDisable = 1;
	int currentHits	= 0;
	
	// SET ONCE THIS TRIGGER NO LONGER RESPONDS TO HITS
	bool disabled;
	
#endregion
    
	
	public virtual void Hit ()
	{
		Hit(false);
	}
	
	public virtual  void  Hit ( bool isByGrenade)
	{
        if (disabled) return;
            
        currentHits += 1;

		switch (miscType)
		{
			case MiscType.Generic:
				// INITIAL UPDATE TO OBJECT AUDIO / VISUAL
			    if (particleEffect) particleEffect.Play();
                if (audioClip && !GlobalControl.AUDIO_DISABLE_SFX) AudioHandler.PlaySoundAtPoint(transform.position, audioClip);
                    
                    GlobalControl.CURRENTRANGEHANDLER.RegisterMiscHit(miscInfo);

                break;

			default:
				Debug.LogWarning("Misc range object triggered without known type!");
				break;
		}
		
		// DISABLE AS NEEDED
		if (currentHits >= hitsBeforeDisable && hitsBeforeDisable != -1)
		{
			// THIN ON TYPE, DISABLE OBJECT OR SIMPLE FUNCTIONAL TEST
			switch (disableType)
			{
				case DisableType.BecomeInactive:
					gameObject.SetActive(false);
					
					for (int i = 0; i < extraDisable.Length; i ++)
					  extraDisable[i].SetActive(false);

				break;

				case DisableType.DisableFunction:
					disabled = true;
				break;

				default:
					Debug.LogWarning("Misc range object ended without known disable type!");
					disabled = true;
				break;
			}
		}
	}
	
	public virtual void ForcedHit ()
	{
		if (particleEffect)
			particleEffect.Play();

        gameObject.SetActive(false);
                
        for (int i = 0; i < extraDisable.Length; i ++)
        	extraDisable[i].SetActive(false);

		disabled = true;
	}
	
	public virtual string GetMiscInfo () 
	{
		return miscInfo;
	}

	public virtual void Reset ()
	{
		if (gameObject)
			gameObject.SetActive(true);

		if (extraDisable == null)	return;
		
        for (int i = 0; i < extraDisable.Length; i ++)
		    if (extraDisable[i]) extraDisable[i].SetActive(true);

		currentHits = 0;
		disabled = false;
	}

	public virtual void Main ()
	{
	}
}
