/*
 * Flashes the UIButton on the same object by driving its alpha with a ping-pong over real time, so
 * it keeps flashing when Time.timeScale is 0; noFade switches to a hard on/off blink. The starting
 * alpha is restored on destroy, and the component removes itself when there is no UIButton.
 */
using UnityEngine;

[System.Serializable]
public class AutoButtonFlash : MonoBehaviour
{
	public UIButton flashBtn;
	public float initAlpha = 1.0f;
	public float timeMult = 2.1f;
	public float timeOffset;
	public bool noFade;
	
	public void Start()
	{
		flashBtn = ((UIButton)GetComponent(typeof(UIButton)));
		if(!flashBtn) Destroy(this);
		else initAlpha = flashBtn.color.a;
	}
	
	public void SetMult(float newMult)
	{
		timeMult = newMult;
	}
	
	public void SetOffset(float newOffset)
	{
		timeOffset = newOffset;
	}

	// Update is called once per frame
	public void Update ()
	{
		if(noFade)
		SetToAlpha((Mathf.PingPong(((Time.realtimeSinceStartup * timeMult) + timeOffset), 1.0f) <= 0.5f)? 1.0f : 0);
		else
		SetToAlpha(Mathf.PingPong(((Time.realtimeSinceStartup * timeMult) + timeOffset), 1.0f));
	}
	
	public void OnDestroy()
	{
		SetToAlpha(initAlpha);
	}
	
	//To manaually set the colour to a new alpha value
	public void SetToAlpha(float newA)
	{
		if(flashBtn) flashBtn.SetColor(new Color(flashBtn.color.r, flashBtn.color.g, flashBtn.color.b, newA));
	}
}
