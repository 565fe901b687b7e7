using System.Collections;

/// <summary>
/// DestructableHandler.cs
/// 
/// Handles all3 aspects of a given destructble - the default most breakable / replaced object
/// the explodable pieces the object will break into
/// The rigidbody object that may or may not be in the object
/// </summary>
using UnityEngine;

[System.Serializable]
public class DestructableHandler : MonoBehaviour
{
	public Transform[] gibObject;
	public int numberOfGibs = 5;
	public AudioClip breakSound;
	public AudioClip[] hitSound;
	public int health = 100;
	public int damageTaken;

	// TIME UNTIL THIS OBJECT IS DELETED
	public float deathTime = 6.0f;

	// MAX DISTANCE FOR GIBS
	public float spawnDistance = 0.5f;

	// X = MIN, Y = MAX; SCALE FOR GIBS
	public Vector2 minMaxScaleTolerance = new Vector2(0.8f, 1.2f);

	public int solverIterations = 1;

	public Vector2 minMaxChildVelocity = new Vector2(0.5f, 2.0f);
	
	float maxExplosiveForce = 113.0f;

	public BreakFrequency breakFreq = BreakFrequency.Normal;
	public DestructibleType destructableType = DestructibleType.Apple;

	public PhysicMaterial physicMaterial;
	
	// REPORTS HITS ON THIS PIECE TO THE RANGE HANDLER THROUGH THE TARGET'S MAIN COLLIDER
	public bool	useSubDamage;
	public BoxCollider mainCollider;

	public SpawnedRangeHandler rangeHandler;
	public int bulletDamage;

	public bool	isLimb;

	// MAX DAMAGE THIS PIECE CAN DO (DONT LET I.E. LEGS ONE HIT ONE SHOT THE TARGET)
	int maxLimbDamageAmount = 25;

	float limbDamageMultiplier		= 0.35f;
	float damageMultiplier			= 1.0f;
		
	GameObject[] gibs;
	Rigidbody[] gibsRigidbody;

	[System.NonSerialized]
	public static GameObject destructableContainer;

	Transform destructableContainerTrans;
	
	GameObject destructableObjContainer;
	
	bool targetPiece;
	public ParticleSystem myParticleSystem;
	
	public TargetHandler target;
	
	public bool	isHead;
	public bool	noGibbing;
	bool isDestructionRange;

	/// <summary>
	/// FALL APART AS SOON AS THIS OBJECT COLLIDES WITH ANYTHING
	/// </summary>
	public bool destroyOnCollision;
	
	// CURRENT NESTED LOCATION IN ZOMBIE TARGETS LIST OF DESTRUCTABLES
	// (SO WE CAN TAKE OUT THIS SLOT WHEN WE ARE DESTROYED)
	public int zombieLinkIndex    = -1;

	bool isDestroyed = false;
	bool isDropped = false;

	// SET UP INITIAL FOR DESTRUCTABLE
	public virtual void Start ()
	{
		// NEED TO KNOW HOW MANY SOLVER ITERATIONS TO PROCESS THIS OBJECT
		// COMBINED WITH POSSIBLE PHYSIC MATERIAL FOR PROPER BOUNCE AND PHYSICS
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().solverIterations = solverIterations;

		// The parent's name must be exactly "Target". Target pieces stay kinematic under that
		// parent until Dismantle or FallApart releases them.
		if (transform.parent != null && transform.parent.gameObject.name == "Target")
			targetPiece = true;

		// IF THIS IS THE TARGET PIECE, ENABLE KINEMATIC WHEN FIRST SPAWNED
		if (targetPiece && GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().isKinematic = true;
			
		// DAMAGE is read for the weapon active at Start, so later weapon changes do not reach this
		// piece. A DAMAGE entry of 2 gives 10, turning the default velocity range 0.5–2 into 5–20.
		damageMultiplier = GlobalControl.DAMAGE[GlobalControl.ACTIVEWEAPON.weaponID] * 5;

		if (!noGibbing)
		{
			// Generate the pieces this object decomposes into
			SpawnGibs();
			
			if (gibObject.Length > 0)
				// PUT EVERYTHING INTO ITS CORRECT CONTAINER BEFORE BEGIN
				PutIntoContainers();
			
			// FACTOR IN DAMAGE TO HOW MUCH PIECES FLY APART
			minMaxChildVelocity.x = minMaxChildVelocity.x * damageMultiplier;
			// The range is only scaled when gibbing, so noGibbing pieces fall apart with the
			// unscaled range.
			minMaxChildVelocity.y = minMaxChildVelocity.y * damageMultiplier;
		}

		// A TARGET PIECE WITHOUT GIBS STILL NEEDS ITS CONTAINER TO FLY OFF INTO
		if (targetPiece && !destructableObjContainer)
			PutIntoContainers();
		
		if (useSubDamage)
		{
			// SET UP OUR HEAD ENGINE VARIABLES THAT WE NEED LOCAL TO KNOW FOR OUR HANDSHAKE / PROCESSING
			rangeHandler = GlobalControl.CURRENTRANGEHANDLER;
			bulletDamage = GlobalControl.CURRENT_AMMO_DAMAGE;
			mainCollider = target.mainCollider;
			
			if (!mainCollider)
				Debug.LogWarning(" hey our target colliders aren't set up porperly ( need to assign colliders on destructible and possible the targetHandlers");
		}
		
		GameMode _gameModeCurrent = GlobalControl.CURRENTGAMEMODE;

		if (_gameModeCurrent == GameMode.Destruction || _gameModeCurrent == GameMode.FlyingFruitRange)
			isDestructionRange = true;

		if (GlobalControl.CURRENTGAMEMODE == GameMode.ShootingAlleyZombie)
			StartCoroutine(SetupZombieLink());
	}
	
	public virtual IEnumerator SetupZombieLink ()
	{
		// This waits one frame at a time. A target that never sets inited keeps the coroutine
		// running.
		while (!target.inited)
			yield return null;

		// The slot index is Push's result minus one. OnDestroy nulls that slot instead of removing
		// it, so indexes held by other pieces do not shift.
		if (target.isZombieTarget)
			zombieLinkIndex = target.zombieDestructibles.Push(this) - 1;
	}

	public virtual void PutIntoContainers ()
	{	
		// FOR THE GIBS OF THE OBJECT
		if (!destructableContainer)
		{
			// The leading slash limits Find to root objects, so a container nested under another
			// object is not found and a new one is created.
			if (GameObject.Find("/DestructableGibContainer"))
				destructableContainer = GameObject.Find("/DestructableGibContainer");
			else
				destructableContainer = new GameObject("DestructableGibContainer");
				
			if (GameObject.Find("/DestructableContainer"))
				destructableObjContainer = GameObject.Find("/DestructableContainer");
			else
				destructableObjContainer = new GameObject("DestructableContainer");
		}

		// PLACE THIS OBJECT INTO THE CONTAINER ARCHIVE
		destructableObjContainer = destructableContainer;
		
		// From here both container fields point at the gib container. The lookup above runs only
		// while the static field is empty, so later instances reach this line with just the static
		// field set.
		destructableContainerTrans = destructableContainer.transform;
		destructableContainerTrans.position = Vector3.zero;

		// PUT THE OBJECT INTO THE CONTAINER
		if (!targetPiece)
			transform.parent = destructableObjContainer.transform;
	}

	public virtual void Dismantle ()
	{
		// Only the first call acts, since the body is non-kinematic afterwards. The push is
		// centred one unit above the target and needs the container set by PutIntoContainers.
		if (GetComponent<Rigidbody>().isKinematic)
		{
			GetComponent<Rigidbody>().isKinematic = false;
			transform.parent = destructableObjContainer.transform;
			GetComponent<Rigidbody>().AddExplosionForce(Random.Range(1.0f, 3.0f), target.transform.position + new Vector3(0.0f, 1, 0.0f), 100.0f, 0.0f, ForceMode.VelocityChange);
			
		}
	}

	public virtual void SpawnGibs ()
	{
		if (gibObject.Length < 1)	return;
			
		// going to spawn gibs
		int iter = 0;
		gibs = new GameObject[numberOfGibs];
		gibsRigidbody = new Rigidbody[numberOfGibs];
		
		Transform newGib = null;
        
		for (iter = 0; iter < numberOfGibs; iter ++)
		{
			// Spawn
			newGib = (Transform)Instantiate(gibObject[Random.Range(0, gibObject.Length)]);
			gibs[iter] = newGib.gameObject;
			
			// Parent
			gibs[iter].transform.parent = gameObject.transform;
			
			// Rivit
			gibs[iter].transform.position = transform.position;
			gibs[iter].transform.position = gibs[iter].transform.position + new Vector3(Random.Range(-spawnDistance, spawnDistance), Random.Range(-spawnDistance, spawnDistance), Random.Range(-spawnDistance, spawnDistance));
			gibs[iter].AddComponent(typeof(Rigidbody));
			
			gibsRigidbody[iter] = gibs[iter].GetComponent<Rigidbody>();
			gibs[iter].AddComponent(typeof(BoxCollider));
			
			gibs[iter].GetComponent<Rigidbody>().solverIterations = solverIterations;
				
			// Make the rigid bodies interpolate to avoid jitter
			gibs[iter].GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
			
			// Add physic materials to the object
			if (GetComponent<Collider>())
				gibs[iter].GetComponent<Collider>().material = GetComponent<Collider>().material;
               
			// Random Scale On A Per Gib Basis
			gibs[iter].transform.localScale = new Vector3(1, 1, 1);
			gibs[iter].transform.localScale = (gibs[iter].transform.localScale * (Random.Range(minMaxScaleTolerance.x, minMaxScaleTolerance.y)));
			
			// Random Rotation On Per Gib Basis
			gibs[iter].transform.rotation = Random.rotation;
			// Gibs stay inactive children of this object until FallApart shows them. A
			// numberOfGibs of 0 leaves empty arrays, which FallApart skips.
			gibs[iter].SetActive(false);
		}
	}
	

	public virtual void Hit (Vector3 hitPoint)
	{
		if (isDestroyed)	return;
			
		// ADD AMOUNT OF EXPLOSIVE HIT FORCE
		if (GetComponent<Rigidbody>() && !targetPiece)
			GetComponent<Rigidbody>().AddExplosionForce((Random.Range(0, maxExplosiveForce)) * 100, hitPoint, 0, 0, ForceMode.VelocityChange);

		// Health drops by the ammo damage current at this hit, while limb reports use the
		// bulletDamage captured at Start.
		health -= GlobalControl.CURRENT_AMMO_DAMAGE;
		HitSound();

		// mainCollider is filled in by Start only when useSubDamage is set, unless assigned in the
		// inspector. Limbs report 35% of bulletDamage capped at 25: 40 gives 14, 100 gives 25.
		if (mainCollider)
		{
			// Heads report the target's remaining damage, so maxDamage 100 with 30 taken reports
			// 70. They return early, so the health check below never runs for a head with
			// mainCollider set.
			if (isHead)
			{
				// FOR SPECIAL FRUITS AND HEADS, HAVE TO PASS IN THE MAIN COLLIDER HIT OR THEY WILL FAIL ON RESULTS
				rangeHandler.HitTarget(mainCollider.GetInstanceID(), hitPoint, (int)Mathf.Clamp((float)(target.maxDamage - target.damage), 0.0f, (float)target.maxDamage), TypeOfTargetHit.Headshot);
				
				// IF WE ARE CONFIGURED TO LOSE OUR LIMBS AND COMPONENTS THEN CALL TO FALL APART
				if (breakFreq != BreakFrequency.RetainStructure)
					StartCoroutine(FallApart(hitPoint, false));

				GlobalControl.headShotsThisRange++;
				return;
			}
			else // LIMB PIECES
				rangeHandler.HitTarget(mainCollider.GetInstanceID(), hitPoint, (int)Mathf.Clamp((float)(bulletDamage * limbDamageMultiplier), 0.0f, (float)maxLimbDamageAmount));
		}

		if (health < 1 )
		{
			// IF WE ARE CONFIGURED TO LOSE OUR LIMBS AND COMPONENTS THEN CALL TO FALL APART
			if (breakFreq != BreakFrequency.RetainStructure)
				StartCoroutine(FallApart(hitPoint, true));
				
			else
				DropTarget();
		}
	}
	
	public virtual int Damage (float damageGiven, Vector3 hitPos)
	{
		int returnDamage = 0;
		// This returns how much of the remaining health the call used up. For health 100,
		// damageTaken 90 and damageGiven 30: available is 10, damageTaken becomes 120, remaining
		// clamps to 0, so 10 is returned.
		int availableDamage = health - damageTaken;
		damageTaken = (int)(damageTaken + damageGiven);
		
		returnDamage = (int)Mathf.Clamp(availableDamage - Mathf.Clamp((health - damageTaken), 0, health), 0, health);
		
		// The test is strictly greater, so damage that exactly equals health does not break the
		// piece.
		if (damageTaken > health)
			StartCoroutine(FallApart(hitPos, true));
		
		return returnDamage;
	}
	
	/// <summary>
	/// RANDOMLY SELECTS A HIT SOUND
	/// </summary>
	public virtual void HitSound ()
	{
		if (hitSound.Length > 0)
			AudioHandler.PlaySoundAtPoint(transform.position, hitSound[Random.Range(0, hitSound.Length)]);
	}

	public virtual void BreakSound ()
	{
		if (breakSound)
			AudioHandler.PlaySoundAtPoint(transform.position, breakSound);
	}

	/// <summary>
	/// FALL APART THIS ELEMENT
	/// </summary>
	public virtual IEnumerator FallApart (Vector3 hitPoint, bool userDestroyed)
	{
		if (!isDestroyed)
		{
			// This is set before any yield, so later hits, collisions or Damage calls cannot start
			// a second fall.
			isDestroyed = true;
			
			if (userDestroyed)
			{
				RangeEvent.rangeTarget_DestructableHit++;
				GlobalControl.RANGEDESTRUCTIBLESHIT++;

				//only destruction target hits count in a destruction range
				if (isDestructionRange)
					GlobalControl.RANGETARGETSHIT++;
			}
			else
				RangeEvent.rangeTarget_DestructableDestroyed++;
            
            // IF THIS IS A LIMB, TELL THE HOST
			if (isLimb && target)
				target.LimbHit();

			// IF THIS IS THE HEAD TELL THE TARGET TO FALL
			if (isHead && target)
				target.TargetDrop();

			// DETERMINE HOW FAR ALL THE GIBS WILL FLY APART
			float explosiveForce = Random.Range(minMaxChildVelocity.x, minMaxChildVelocity.y);
			
			// TARGET PIECES THAT NEVER BREAK FLY OFF WHOLE
			if (targetPiece && breakFreq == BreakFrequency.Never)
			{
				// Whole pieces get 5 times the rolled force and skip the gib step, so a roll of 10
				// gives 50. Gibs get 40 times, eight times as much.
				GetComponent<Rigidbody>().isKinematic = false;
				transform.parent = destructableObjContainer.transform;
				GetComponent<Rigidbody>().AddExplosionForce((float)explosiveForce * 5, hitPoint + target.transform.forward, 0.0f, 0, ForceMode.VelocityChange);
				GetComponent<Rigidbody>().AddRelativeTorque(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360), ForceMode.VelocityChange);

				yield return new WaitForSeconds(deathTime);
				RemoveAll();
				yield break;
			}
			else if (targetPiece && breakFreq == BreakFrequency.Sometimes && Random.Range(0, 6) > 2)
			{
				// Integer Random.Range excludes 6, so the roll is 0 to 5. This branch runs on 3, 4
				// or 5, half the time; otherwise the piece breaks into gibs.
				GetComponent<Rigidbody>().isKinematic = false;
				transform.parent = destructableObjContainer.transform;
				GetComponent<Rigidbody>().AddExplosionForce((float)explosiveForce * 5, hitPoint, 0.0f, 0, ForceMode.VelocityChange);
				GetComponent<Rigidbody>().AddRelativeTorque(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360), ForceMode.VelocityChange);

				yield return new WaitForSeconds(deathTime);
				RemoveAll();
				yield break;
			}

			if (gibs != null && gibs.Length > 0)
			{
				for (int iter = 0; iter < gibs.Length; iter++)
				{
					// Reparenting to the shared container detaches each gib from this object,
					// which is hidden below.
					gibs[iter].gameObject.SetActive(true);
					
					gibsRigidbody[iter].AddExplosionForce((float)explosiveForce * 40, hitPoint, 0.0f, 0, ForceMode.VelocityChange);
				
					// Put gib into the garbage
					gibs[iter].transform.parent = DestructableHandler.destructableContainer.transform;
				}
				
				// THROW SOME PARTICLES UP WHEN WE SMASH
				if (myParticleSystem)
				{
					myParticleSystem.Play();
				}
			}


			// TURN OFF
			if (GetComponent<Rigidbody>())
			{
				GetComponent<Rigidbody>().isKinematic = true;
			}
			
			// The next line expects a Renderer on this object, while the Collider is checked
			// first.
			BreakSound();

			// DISABLE COMPONENT
			GetComponent<Renderer>().enabled = false;
			
			if (GetComponent<Collider>())
				GetComponent<Collider>().enabled = false;
				
			// Gibs and this object stay for deathTime seconds, 6 by default, before RemoveAll
			// destroys them.
			yield return new WaitForSeconds(deathTime);
			RemoveAll();
		}
	}
	
	public virtual void DropTarget ()
	{
		if (isDropped || !target.isReady)		return;
		
		isDropped = true;
		
		if (isHead)
			if (target)	
				StartCoroutine(target.TargetDrop(TargetFallingState.Falling_Destroyed));
		
		isDropped = false;
	}

	/// <summary>
	/// DESTROY THIS OBJECT PERMANENTLY
	/// </summary>
	public virtual void RemoveAll ()
	{
		if (gibObject.Length > 0 && gibs != null)
		{
			for (int iter = 0; iter < gibs.Length; iter ++)
			{
				Destroy(gibs[iter].gameObject);
			}	
		}
		
		Destroy(gameObject);
	}
	
	public virtual void OnCollisionEnter ()
	{
		// Collision breaks count as destroyed rather than as player hits.
		if (destroyOnCollision)
			StartCoroutine(FallApart(transform.position, false));
	}
	
	public virtual void OnDestroy ()
    {
    	if (zombieLinkIndex > -1)
		    target.zombieDestructibles[zombieLinkIndex] = null;
    }

	public virtual void Main ()
	{
	}
}
