/*
 * Moves a text with a velocity and gravity each frame and lowers its alpha as its age nears its
 * lifetime, then destroys the object.
 */
using UnityEngine;

// A score that rises from a hit and fades out.
[System.Serializable]
public class RangeScoreText : MonoBehaviour
{
	private Vector3 velocity;
	private float gravity;
	private float lifeTime = 1;
	private float age;
	private SpriteText text;

	public virtual void Init(string tagline, float upVelocity, float newLifeTime)
	{
		// The short form forwards its arguments in the other order, with no gravity, no sideways
		// or forward speed, and white text.
		Init(tagline, newLifeTime, upVelocity, 0, 0, 0, Color.white);
	}

	public virtual void Init(string tagline, float newLifeTime, float upVelocity, float newGravity, float sideVelocity, float forwardVelocity, Color colour)
	{
		text = (SpriteText)GetComponent(typeof(SpriteText));
		if (text)
		{
			text.Text = tagline;
			text.SetColor(colour);
		}
		velocity = new Vector3(sideVelocity, upVelocity, forwardVelocity);
		gravity = newGravity;
		lifeTime = newLifeTime;
		age = 0;
	}

	public virtual void Update()
	{
		age += Time.deltaTime;
		velocity.y += gravity * Time.deltaTime;
		transform.position += velocity * Time.deltaTime;
		if (text)
		{
			Color colour = text.Color;
			// Alpha falls linearly with age: with a lifetime of 2, at age 0.5 it is 0.75.
			colour.a = 1 - Mathf.Clamp01(age / lifeTime);
			text.SetColor(colour);
		}
		if (age >= lifeTime) Destroy(gameObject);
	}
}
