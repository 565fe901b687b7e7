/*
 * Animates and then removes a thrown cash or item prop. Awake makes its tint opaque, ThrowCash
 * plays a clip, and Update counts lifeTime down, then fades the prop out once before destroying
 * it.
 */
using System;
using System.Collections;
using UnityEngine;

#pragma warning disable 219

[Serializable]
public class DealerCashHandler : MonoBehaviour
{
	public float lifeTime = 3f;
	public bool flaggedForDeath;
	public Material myMaterial;
	public bool isCash = true;
	
	private Color myColor;
	private string[] animations = new string[] { "PayCash_A","PayCash_B","PayCash_C"  };
	
	public virtual void  Awake (){
		myColor = myMaterial.GetColor("_TintColor");
		myColor.a = 1f;
		myMaterial.SetColor ("_TintColor", myColor);
	}
	
	public virtual void  ThrowCash (){
		// The integer Random.Range excludes its upper bound, so this picks clip index 0, 1 or 2.
		if(isCash)
			GetComponent<Animation>().Play(animations[UnityEngine.Random.Range(0, animations.Length)]);
		else
			GetComponent<Animation>().Play();
	}
	
	public virtual void  Update (){
		lifeTime-= Time.deltaTime;
		// EndOfLife sets flaggedForDeath before its first yield, so this check starts the fade
		// only once.
		if(lifeTime<=0 && !(flaggedForDeath))
			StartCoroutine(EndOfLife());
		
		if(GlobalControl.CURRENTGAMEMODE != GameMode.Dealer)
			Destroy(this.gameObject);
	}
	
	public virtual IEnumerator  EndOfLife (){
		flaggedForDeath = true;
		
		float initA = myColor.a;
		
		float i = 0;
		while(i<1){
			// Alpha reaches zero after about a third of a second of frames.
			i += Time.deltaTime*3;
			myColor.a = Mathf.Lerp(initA, 0, i);
			myMaterial.SetColor ("_TintColor", myColor);
			yield return null;
		}
		
		if(isCash)
			Destroy(this.gameObject);
		else
			Destroy(this.gameObject.transform.parent.gameObject);
	}
	
	public virtual void  Main (){}
}
