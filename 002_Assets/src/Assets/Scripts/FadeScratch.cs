using System.Collections;

/// <summary>
/// FadeScratch.cs
/// 
/// When this object comes into existence, schedule a Coroutine to fade it's alpha to transparency over time
/// Used when hitting targets in the range to spawn scratch ident
/// </summary>
using UnityEngine;

[System.Serializable]
public class FadeScratch : MonoBehaviour
{
	// TIME IN SECONDS FOR WHICH WE TAKE TO FADE THIS OBJECT TO ALPHA 0.0f (COMPLETE INVISIBILITY)
	float scrollDuration = 1.5f; 

	// SPEED AT WHICH WE WANT TO SCALE UP OUR OBJECT OVER TIME
	float scaleSpeed = 0.25f;
	
	public UIButton scratchObject;

	// FLAG WHICH WHEN ON SIGNALS TELLS US TO PERFORM LERP IN PROCESSING
	bool isInit;
	bool isScale;
	
	// FIELD WHICH KEEPS TRACK OF OUR DECREASING ALPHA	
	float currentAlpha = 0.0f;

	public virtual void Awake ()
	{
		StartCoroutine(Init(scrollDuration));
	}
	
	public virtual IEnumerator Init (float useDura)
	{
		scratchObject.Color = Color.red;
		currentAlpha = 1.0f;
		scrollDuration = useDura;

		isScale = true;
		yield return new WaitForSeconds(scaleSpeed);
		isScale = false;
		
		isInit = true;
	}

	// DECREMENT ALPHA AND SCALE OVER TIME
	public virtual void Update ()
	{
		if (isScale)
			if (transform.localScale.y < 2.5f)
			{
				Vector3 scale = transform.localScale;
				scale.y = scale.y + (Time.deltaTime / scaleSpeed);
				transform.localScale = scale;
			}
        
		if (isInit)
		{
			if (currentAlpha > 0.0f)
			{
				currentAlpha = currentAlpha - (Time.deltaTime / scrollDuration);
				Color color = scratchObject.Color;
				color.a = currentAlpha;
				scratchObject.Color = color;
			}
			else
			{
				Destroy(transform.gameObject);
			}
		}
	}

	public virtual void Main ()
	{
	}
}
