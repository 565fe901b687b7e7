/*
 * Drives one launched grenade from spawn to explosion. Start detaches it, attaches a particle
 * effect and picks one of two paths by game mode. In simulator mode the rigidbody flies under
 * physics, and OnCollisionEnter triggers the blast when it hits an object named SimWall. Otherwise
 * the body is made kinematic and hidden, and FireBallisticRound walks a fixed chain of waypoints
 * with timed line casts; on a hit it applies area damage through DamageSurroundings. Both paths
 * end in ExplodeGrenade, which plays the effect and then destroys the object.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using System.Collections;


[Serializable]
public class GrenadeLogic : MonoBehaviour
{
	public GrenadeLogic ()
	{
		// power (1000) is the force passed to AddExplosionForce and the value reported for
		// sideshow hits; explosionSize (4) serves both as the OverlapSphere radius and as the
		// force radius.
		var basePower = 1000f;
		this.explosionSize = 4;
		this.power = (int) basePower;
		this.isLiveGrenade = true;
		this.stepDistance = 25;
		this.delayMultiplier = 1f;
		this.ballisticDeviation = 1f;
		this.stepMultiplier = 1f;
	}
	
	private ParticleSystem myParticle;
	
	private Renderer myRenderer;
	
	private Rigidbody myRigidbody;
	
	private int explosionSize;
	
	private int power;
	
	private bool useSimCollisions;
	
	private SpawnedRangeHandler rangeHandler;
	
	private bool isLiveGrenade;
	
	private float stepDistance;
	
	private float delayMultiplier;
	
	public float ballisticDeviation;
	
	private float stepMultiplier;
	
	private Transform mainCamTrans;
	
	public virtual void Start ()
	{
		// Detaching keeps the grenade at its current world pose but stops it following whatever
		// spawned it.
		this.transform.parent = null;
		if (GlobalControl.CURRENTGAMEMODE == GameMode.Simulator)
			useSimCollisions = true;
		else
			useSimCollisions = false;
		var value = "Particles/PS_Grenade_Large2";
		var obj = (GameObject) UnityEngine.Object.Instantiate (Resources.Load (value), gameObject.transform.position, gameObject.transform.rotation);
		// The effect is parented to the grenade, so the Destroy in ExplodeGrenade removes it along
		// with the grenade.
		obj.transform.parent = gameObject.transform;
		myParticle = (ParticleSystem) obj.GetComponent (typeof(ParticleSystem));
		myRigidbody = (Rigidbody) gameObject.GetComponent (typeof(Rigidbody));
		myRigidbody.solverIterations = 1;
		myRenderer = (Renderer) gameObject.GetComponent (typeof(Renderer));
		rangeHandler = GlobalControl.CURRENTRANGEHANDLER;
		// A kinematic body is not moved by physics; on the ballistic path the coroutine places the
		// grenade directly at the hit point.
		if  (!useSimCollisions) { 
			myRigidbody.isKinematic = true;
			StartCoroutine (FireBallisticRound ());
			myRenderer.enabled = false;
		}
	}
	
	public virtual void OnCollisionEnter (Collision collisionInfo)
	{
		if (useSimCollisions && (collisionInfo.collider.gameObject.name == "SimWall"))
        {
			// Removing the rigidbody stops further physics motion, and the grenade is then placed
			// at the first contact point so the effect plays where the wall was struck.
			UnityEngine.Object.Destroy (myRigidbody);
			gameObject.transform.position = collisionInfo.contacts[0].point;
			StartCoroutine (ExplodeGrenade ());
		}
	}
	
	public virtual void DamageSurroundings (Collider[] colliders)
	{
		Collider up;
		int num2 = 0;
		Collider[] array = colliders;
		// Every collider in range that has a rigidbody is pushed, with an upwards modifier of 3.
		// The tag then picks which range-handler report, if any, is made; tags not listed get only
		// the push.
		for (int num3 = array.Length; num2 < num3; num2++)
		{
			up = array[num2];
			if (GlobalControl.debugDisplay)
				Debug.Log (RuntimeServices.op_Addition ("HitTag is ", up.tag), up.transform);
			if (up.GetComponent<Rigidbody> ())
				up.GetComponent<Rigidbody> ().AddExplosionForce (power, gameObject.transform.position, (float) explosionSize, 3f);
			var tag1 = up.tag;
			switch (tag1)
			{
			case "Target":
				rangeHandler.HitTarget (up.GetInstanceID (), gameObject.transform.position, 50);
				if (up.GetComponent<Rigidbody> ())
					up.GetComponent<Rigidbody> ().AddExplosionForce (power, gameObject.transform.position, (float) explosionSize, 3f);
				break;
			case "Destructable":
				var destructableHandler = (!object.ReferenceEquals (up.GetComponent (typeof(DestructableHandler)), null) ? up.GetComponent (typeof(DestructableHandler)) as DestructableHandler : null);
				if (destructableHandler)
					destructableHandler.Hit (gameObject.transform.position);
				break;
			case "SideshowTarget":
				// Sideshow hits report power as their value and clear usedLastAmmoOnLastRay on the
				// range handler.
				rangeHandler.HitTarget (up.GetComponent<Collider> ().GetInstanceID (), gameObject.transform.position, power, string.Empty, TypeOfTargetHit.SideShow);
				rangeHandler.usedLastAmmoOnLastRay = false;
				break;
			case "Fruit":
			case "Misc":
				rangeHandler.HitTarget (up.GetInstanceID (), 50, up.tag, TypeOfTargetHit.Destructable);
				break;
			case "RangeExtra":
				var rangeExtrasHandler = ((!object.ReferenceEquals (up.GetComponent (typeof(RangeExtrasHandler)), null)) ? up.GetComponent (typeof(RangeExtrasHandler)) as RangeExtrasHandler : null);
				if (rangeExtrasHandler)
					rangeExtrasHandler.Hit (true);
				else
					Debug.Log ("PROBLEM - COULDN'T FIND THE EXTRAS HANDLER ON THIS EXTRA OBJECT", up);
				break;
			}
		}
	}
	
	public virtual IEnumerator ExplodeGrenade ()
	{
		AudioHandler.PlaySoundAtPoint (gameObject.transform.position, AudioHandler.aUIGrenade);
		myRenderer.enabled = false;
		myParticle.Play (true);
		// The three-second wait lets the particle effect run before the object and its child
		// effect are destroyed.
		yield return new WaitForSeconds (3);
		UnityEngine.Object.Destroy (gameObject);
	}
	
	public virtual IEnumerator FireBallisticRound ()
	{
		mainCamTrans = Camera.main.transform;
		var num = 0f;
		num = GlobalControl.ACCURACY[GlobalControl.ACTIVEWEAPON.weaponID];
		var array = new Transform[10];
		var num2 = 0f;
		// These are per-waypoint tables, read at index i for waypoint i or for the segment from i
		// to i+1. array4 adds z spacing, array2 adds a y drop and array3 sets the wait after a
		// segment is tested; num3 scales the first two and stays 1.
		var array2 = new float[] { 0f, -0.049f, -0.196f, -0.441f, -0.784f, -1.225f, -2.401f, -4.9f, -8.28f, -15.876f, -38f };
		var array3 = new float[]
		{ 0f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.2f, 0.3f, 0.3f, 0.5f, 1f };
		var array4 = new float[]
		{ 0f, 7.6f, 7.6f, 7.6f, 7.6f, 7.6f, 15.2f, 22.8f, 22.8f, 38f, 76f };
		float num3 = 1;
		GameObject gameObject = null;
		var num4 = 0f;
		var num5 = 0;
		// Waypoints start at the world origin and are laid out along z by accumulated spacing: 0,
		// 7.6, 15.2, 22.8, 30.4, 38, 53.2, 76, 98.8, 136.8. Each later waypoint becomes a child of
		// the first and keeps its world position.
		while (num5 < array.Length)
		{
			gameObject = new GameObject (RuntimeServices.op_Addition ("BulletWaypoint_", num5));
			array[num5] = gameObject.transform;
			num2 = num4 + array4[num5] * num3;
			num4 = num2;
			var num6 = num2;
			var vector = array[num5].position;
			vector.z = num6;
			array[num5].position = vector;
			if (num5 > 0)
				array[num5].parent = array[0];
			num5++;
		}
		if (!mainCamTrans)
			mainCamTrans = Camera.main.transform;
		// Moving and turning the root carries the whole chain with it, so the z offsets now run
		// from the camera along its forward direction.
		array[0].transform.position = mainCamTrans.position;
		array[0].transform.rotation = mainCamTrans.rotation;
		num5 = 0;
		var num7 = 0f;
		// Drops are added to world y after the chain is aligned, so they point straight down
		// whatever the camera pitch. Waypoint 3, for example, ends up 0.441 lower.
		while (num5 < array.Length)
		{
			num7 = array[num5].position.y + array2[num5] * num3;
			var vector = array[num5].position;
			vector.y = num7;
			array[num5].position = vector;
			num5++;
		}
		num5 = 0;
		// The nine segments are line cast in turn, with a wait between tests so the shot takes
		// time to travel. On a hit the wait is half the segment's delay; the grenade then jumps to
		// the hit point, damages its surroundings and starts the explosion, and break ends the
		// walk.
		while (num5 < array.Length - 1)
		{
			var hitInfo = default(RaycastHit);
			if (Physics.Linecast (array[num5].transform.position, array[num5 + 1].transform.position, out hitInfo))
			{
				yield return new WaitForSeconds (array3[num5] * 0.5f);
				transform.position = hitInfo.point;
				UnityEngine.Object.Destroy (myRigidbody);
				DamageSurroundings (Physics.OverlapSphere (transform.position, (float) explosionSize));
				StartCoroutine (ExplodeGrenade ());
				break;
			}
			yield return new WaitForSeconds (array3[num5] * delayMultiplier);
			num5++;
		}
		// The waypoints are removed whether the shot hit something or ran out of segments.
		num5 = 0;
		while (num5 < array.Length)
		{
			UnityEngine.Object.Destroy (array[num5].gameObject);
			num5++;
		}
	}
	
	public virtual void Main ()
	{
	}
} 
