using UnityEngine;
using System.Collections;

[System.Serializable]
public class HighlightButton : MonoBehaviour
{
	private bool isInit = true;
	private bool automaticOperation;
	private int amountOfParticles = 2;
	private GameObject[] particleObjects;
	private BoxCollider buttonCollider;
	private Vector2[] corners = new Vector2[4];
	private float[] lengths = new float[4];
	public AudioSource audioSource;

	private Vector2 centre;					// the centre of the transform of the activeButton
	private Vector2 extents;				// half the size of the collider used to create corners.

	public int phase = 0;					// an integer track of what corner the fuse is going to/heading toward.
	public float speedMultiplier = 1f;
	public float[] lengthMultipliers = new float[2];
	public float runningTime = 0f;
	public float alternateRunningTime = 0f;

	public virtual void Start() { Init(); }

	public virtual IEnumerator HoldForAutomaticOperation() {
		// Waiting one frame plus 0.05 s gives other code a chance to supply a collider before the
		// fallback runs.
		yield return null;													// delay by a frame to feed in any collider information it might need.
		yield return new WaitForSeconds(0.05f);								// delay a little bit to give anything that might want to hand in a collider
																			// to get the chance to hand it in - if anyone cares enough to bother doing
																			// so is a different story.

		if (!buttonCollider) {
			Init();															// It's likely we just didn't get given a collider to use, try initialising
																			// on this frame.
			automaticOperation = true;										// Make sure that HighlightButton knows to create its own collider.
		}
		else Debug.Log(" no need for auto operation");
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public virtual void Init() {
		// we can auto-init the most basic way.
		automaticOperation = true;
		// Passing null makes the coroutine look for a BoxCollider on this object.
		// automaticOperation also lets OnDisable destroy the particles and this component.
		StartCoroutine(Init(null));
	}

	/// <summary>
	/// Init the specified with the target collider.
	/// </summary>
	/// <param name="collider">BoxCollider.</param>
	public virtual IEnumerator Init(BoxCollider collider) {
		bool flag = true;
		// buttonCollider must be set by this point, because SetExtents reads it.
		if (!collider) yield return StartCoroutine(FindCollider());
		else buttonCollider = collider;																														// Find a collider to use when looping around.

		// Disable Particle Effects if on a low-mem device, there is a potential for crashes using particles in menu on these devices.

		if (GlobalControl.LOWMEMORYDEVICE == flag || GlobalControl.RENDERQUALITY < 2) amountOfParticles = 1;

		// One particle is used on low-memory devices or at RENDERQUALITY below 2; otherwise two.
		particleObjects = new GameObject[amountOfParticles];

		GameObject thisParticleObject = null;
		SetExtents();																																		// Created specific extents for the pathways the fuses will be walking.
		
		GameObject loadedObject = null;
		
		// Only quality 3 gets the full prefab.
		if (GlobalControl.RENDERQUALITY == 3) loadedObject = (GameObject) Resources.Load("Particles/ButtonHighlight");
		else loadedObject = (GameObject) Resources.Load("Particles/ButtonHighlight_LowQ");

		audioSource = (AudioSource) gameObject.AddComponent(typeof(AudioSource));
		audioSource.loop = true;
		audioSource.volume = 0.5f;
		audioSource.clip = (AudioClip) Resources.Load("audio/Fuse");

		// The source and clip are still set up when SFX is disabled; only playback is skipped.
		if (!GlobalControl.AUDIO_DISABLE_SFX)
		audioSource.Play();

		for (int i = 0; i < amountOfParticles; i++)
		{
			thisParticleObject = Instantiate(loadedObject);																									// Instantiate the particle object.
			particleObjects[i] = thisParticleObject;
			thisParticleObject.transform.localPosition = Vector3.zero;																						// reset the scene transform back to zero to make it easier to just move it in question.
			thisParticleObject.transform.parent = this.transform;																							// Shift it on in to the scene alongside its partner button effect.
			((ParticleSystem) thisParticleObject.GetComponent(typeof(ParticleSystem))).Play();
			// This is set after parenting, because assigning transform.parent keeps the world
			// position and would change a local value set earlier.
			thisParticleObject.transform.localPosition = corners[0];																						// Start off the particle system at the TOP LEFT
		}

		if (!automaticOperation) {
			// With a supplied collider, the highlight is moved onto the collider's object so that
			// the corners, which are in its local space, line up.
			transform.parent = buttonCollider.transform;
			transform.localPosition = Vector3.zero;
		}

		// This is cleared last, so Update stays idle until the particles and corners exist.
		isInit = false;																																		// Mask off that we've initialised and can operate now.
	}

	/// <summary>
	/// Update fuses.
	/// </summary>
	public virtual void Update() {
		if (isInit) return;
		bool moveOver = false;
		
		// The multipliers are reciprocals of edge lengths, giving a constant speed. For example,
		// with a 4x2 collider at speed 1, the vertical edge takes 2 s and the horizontal edge 4 s.
		runningTime += (lengthMultipliers[phase % 2] * speedMultiplier) * Time.deltaTime;										// Figure out a multiplier value to use for either one or more particle fuses.
		alternateRunningTime += (lengthMultipliers[(phase + 1) % 2] * speedMultiplier) * Time.deltaTime;						// and an alternate value.

		for (int i = 0; i < particleObjects.Length; i++)
		{
			if (amountOfParticles <= 2) {
				switch (i) {
					case 0:
					// The second particle runs the opposite edge from the first, in the opposite
					// direction.
					particleObjects[i].transform.localPosition = Vector2.Lerp(corners[(phase + 3) % 4], corners[phase % 4], runningTime);	// each frame lerp between two points in the particle path.
					break;
					case 1:
					particleObjects[i].transform.localPosition = Vector2.Lerp(corners[(phase + 1) % 4], corners[(phase + 2) % 4], runningTime);	// each frame lerp between two points in the particle path.
					break;
				}
			}
			else {
				switch (i) {
					case 0:
					particleObjects[i].transform.localPosition = Vector2.Lerp(corners[(phase + 3) % 4], corners[phase % 4], runningTime);							// each frame lerp between two points in the particle path.
					break;
					case 1:
					particleObjects[i].transform.localPosition = Vector2.Lerp(corners[(phase + 1) % 4], corners[(phase + 2) % 4], runningTime);							// each frame lerp between two points in the particle path.
					break;
					case 2:
					particleObjects[i].transform.localPosition = Vector2.Lerp(corners[(phase + 2) % 4], corners[(phase + 3) % 4], alternateRunningTime);							// each frame lerp between two points in the particle path.
					break;
					case 3:
					particleObjects[i].transform.localPosition = Vector2.Lerp(corners[(phase) % 4], corners[(phase + 1) % 4], alternateRunningTime);								// each frame lerp between two points in the particle path.
					break;
				}
			}
			// The phase advances when a particle is within 0.001 of corners[phase % 4]. Lerp
			// clamps at 1, so particle 0 always arrives, and all timers then reset together.
			if (Mathf.Abs(particleObjects[i].transform.localPosition.x - corners[phase % 4].x) < 0.001f)
				if (Mathf.Abs(particleObjects[i].transform.localPosition.y - corners[phase % 4].y) < 0.001f)
					moveOver = true;
		}

		if (moveOver) {
			runningTime = 0;
			alternateRunningTime = 0;
			phase = (phase + 1) % 4;
		}
	}

	/// <summary>
	/// Find a valid collider for this highlighted button to use. This is our second attempt to find a suitable one as initialising with Init() as the first resort.
	/// </summary>
	public virtual IEnumerator FindCollider() {
		if (buttonCollider) yield break;																													// If we have a collider, then exit the function now

		BoxCollider collider = null;																														// Otherwise, prep a few operations

		int attempts = 0;

		// Polling across up to 5 frames lets other code add a BoxCollider meanwhile.
		while (!buttonCollider && attempts < 5)			// try 5 times to find the collider before giving up.
		{
			buttonCollider = ((BoxCollider) GetComponent(typeof(BoxCollider)));
			attempts ++;
			yield return null;
		}
	}

	/// <summary>
	/// Calculates particle paths.
	/// </summary>
	public virtual void SetExtents() {
		// The corners run clockwise from top-left in the collider's local XY plane; z is ignored.
		centre = buttonCollider.center;																														// Work out the centre of the bounding box for the collider
		extents = new Vector2(buttonCollider.size.x/2,buttonCollider.size.y/2);																				// Then the extents

		corners[0] = new Vector2(centre.x - extents.x, centre.y + extents.y);																				// Then the corner points.
		corners[1] = new Vector2(centre.x + extents.x, centre.y + extents.y);
		corners[2] = new Vector2(centre.x + extents.x, centre.y - extents.y);
		corners[3] = new Vector2(centre.x - extents.x, centre.y - extents.y);
		
		// A zero side gives an infinite multiplier, so that edge is crossed in one frame.
		lengthMultipliers[0] = (1/buttonCollider.size.y);
		lengthMultipliers[1] = (1/buttonCollider.size.x);
	}
	
	public virtual void OnDisable() {
		// The audio source is always destroyed. The particles and this component go only in
		// automatic mode, so re-enabling does not restore them.
		Destroy(audioSource);																																// Cleanup.
		if (automaticOperation)
		{
			if (particleObjects != null)
			{
				for (int i = 0; i < particleObjects.Length; i++)
				{
					if (particleObjects[i]) Destroy(particleObjects[i]);
				}
			}
			Destroy(this);
		}
	}
}
