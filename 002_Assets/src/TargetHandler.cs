using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]//------------------------------------------------------------------------------------
//									T  A  R  G  E  T     H  A  N  D  L  E  R
//--------------------------------------------------------------------------------------------------
public class TargetHandler : UnityEngine.MonoBehaviour
{
	public TargetType targetType;
	public bool isPaperTarget;
	public bool inited;
	/// <summary>
	/// Copied once when the component is created, so later changes to the global flag are not seen.
	/// </summary>
	bool debugDisplay = GlobalControl.debugDisplay;
	
	//----------------------- SCORING ------------------------------------------
	[UnityEngine.HideInInspector]
	public bool instantDeath;				//gives max points regardless of damage given
	public int maxDamage = 25;
	public float damage;						//when at max health the target is down!
	public int overDamage;						//saves any overdamage for next use...
	
	
	//----------------------- AUDIO ------------------------------------------
	public AudioClip[] hitSound;
	public float pitchVariation = 0.1f;	
	public AudioClip popupSound;
	public AudioClip popdownSound;
	public bool isReady;
	
	//----------------------- ANIMATION ------------------------------------------
	public TargetFallingState fallingState = TargetFallingState.NotFalling;
	public Animation targetAnim; //pop up, take hit, pop down	
	public Transform targetCentre;	
	public BoxCollider mainCollider;
		
	//----------------------- ZOMBIES ------------------------------------------
	Animation zombieAnimation;
	Vector3 resetPosition;
	public int sequenceIndex = 0;
	float popupTimeOffset = 0.1f;	
	Transform movementTransform;

	public bool targetHasMovement;						//should the target move up down
	public bool targetMustMove;
	public Vector3 targetMoveOffset;
	public float targetMoveSpeed = 1.0f;						//speed of target raising/lowering if is set to move
	public TargetMoveType targetMovementEndAction = TargetMoveType.PingPong;	//what happens if target is finished moving - does it lower or stop	
	
	//-------------- WALL ON WHICH TARGET IS CURRENTLTYK NOMINATED ON --------------
	public GameObject[] nomTargetDisplay;
	
	//-------------- WHICH TARGET IS IT FROM SPAWN
	public SpawnedRangeHandler rangeHandler;
	
	//------------------------ HOSTAGE VARIABLES -------------------------
	public string hostageTargetName;							//the next target name the hostage needs to move to (e.g. person from a beheading roll
	public GameObject targetContainer;
	
	[System.NonSerialized]
	public static bool randomPopup;
	float randomPopUpTime;
	Vector2 randomPopupRange = new Vector2(0.5f, 2.0f);
	PaperTargetHandler paperTarget;
	bool isHeroPaper;
	
	//==================================================================================
	//									T  A  R  G  E  T   I  N  D  I  C  A  T  O  R
	//==================================================================================
	public Transform targetIndicatorTransform;
	public GameObject targetIndicator;
	public Transform worldIndicator;
	UIButton targetIndicatorComponent;
	Camera mainCam;
	Transform mainCamTrans;
	float clampBorderSizeX = 0.036f;
	float clampBorderSizeY = 0.049f;
	
	Vector3 worldGUIOffset = new Vector3(0, 0, 0);
	
	bool worldIndOutOfBound;
	
	
	//============================= zombie scratching -----------------------------
	public Transform zombiePivot;
	public bool zombieRunner;
	
	AudioClip zombieMoan;
	AudioClip zombieScream;
	GameObject zombieScratch;
	GameObject zombieScratchParent;
	
	bool yieldScratch;
	bool isZombieScratching;
	int armourHealthCutoff = 150;
	bool damageRandomized;
	
	public UnityScript.Lang.Array zombieDestructibles = new UnityScript.Lang.Array();
	
	//=========================	Target Settings --- =================================
	[HideInInspector]
	public bool isShootyTarget;
	public float shootDelay;
	public GameObject shootParticles;
	public GameObject warningPulse;
	public AudioClip gunshotSound;
	
	[HideInInspector]
	public bool isInitTarget;
	[HideInInspector]
	public bool isZombieTarget;
	public bool israndomMovementRestricted;
	bool makingSound;
	
	float timeActive = 0;
	public int thisTargetArrayID;
	public int thisTargetTypeID;
	int limbsHit;
	
	Vector2 minMaxGroanTime = new Vector2(2.0f, 12);
	public float pollTime = 0.5f;	
	float zombieDamageDistance = 3.0f;				//when can they kill??
	
	Animation zombieParent;
	
	//============================================== A W A K E ==========================================
	//============================================== A W A K E ==========================================
	//								S T A R T   /   I N I T
	//============================================== A W A K E ==========================================
	//============================================== A W A K E ==========================================
	//============================================== A W A K E ==========================================
	
	
	public virtual void Start ()
	{
		// The init target skips all setup and never pops up by itself.
		if(isInitTarget)
			return;
		
		InitGameModeSettings();

		if(!inited)
			StartCoroutine(Init());
		
		if(isPaperTarget)
			InitPaper();
	}
	
	//================ Update
	public virtual void Update ()
	{
		if(inited)
		{
			if(randomPopup)
			{
				if( GlobalControl.CURRENTRANGEHANDLER.rangeIsActive )
				{
					// Each target pops once the range has run longer than its own delay, drawn
					// from 0.5 to 2.0 seconds in RecalcRandomAttributes. It pops only if it is
					// down and not mid-fall.
					if( Time.time - GlobalControl.CURRENTRANGEHANDLER.rangeStartTime > randomPopUpTime )
					{
						if(!isReady && fallingState == TargetFallingState.NotFalling)
							TargetPopup();
					}
				}
			}
		}
	}
	
	//============================================
	//			S E T U P   C A M E R A
	//============================================
	public virtual void SetupCamera()
	{
		mainCam = Camera.main;
		mainCamTrans = Camera.main.transform;	
	}	
	
	
	//============================================== I N I T ==========================================
	public virtual IEnumerator Init()
	{
		// Everything below runs one frame after Start.
		yield return null;
		
		movementTransform = transform;
	 	rangeHandler = GlobalControl.CURRENTRANGEHANDLER;
		targetAnim = (Animation)gameObject.GetComponent("Animation");
		resetPosition = transform.position;
	
		
		switch(targetType)
		{
		case TargetType.Circle:
		case TargetType.Terrorist:
		case TargetType.Civilian:
		
		mainCollider = (BoxCollider)transform.Find("TargetStrut/Target").GetComponent(typeof(BoxCollider));
		
		if(GlobalControl.USETARGETINDICATORS)
		{
			if(!targetIndicatorTransform)
				targetIndicatorTransform = transform.Find("TargetStrut/Target/Indicator_Transform");
			
			// Created hidden under the range UI. It is shown only when the target pops up with an
			// indicator.
			targetIndicator = (GameObject)Instantiate((GameObject)Resources.Load("RangeTargets/RangeWorldIndicator"), Vector3.zero, Quaternion.identity);
			targetIndicator.transform.parent = MenuInterface.selfReference.transform.Find("RangeUI-Started/RangeWorldIndicators");
			worldIndicator = targetIndicator.transform;
			targetIndicatorComponent = (UIButton)targetIndicator.GetComponent(typeof(UIButton));
			targetIndicator.SetActive(false);
		}
			break;
			
		case TargetType.Zombie:
		case TargetType.Zombie1:	
		case TargetType.Zombie2:	
		case TargetType.Zombie3:	
		mainCollider = (BoxCollider)transform.Find("TargetStrut/Target").GetComponent(typeof(BoxCollider));
		
		// The integer Random.Range excludes the maximum, so moans use 1..11 and screams use 1 or
		// 2.
		zombieMoan = (AudioClip)Resources.Load("Audio/Zombie_Noise" + Random.Range(1, 12), typeof(AudioClip));
		zombieScream = (AudioClip)Resources.Load("Audio/Zombie_Runner" + Random.Range(1, 3), typeof(AudioClip));
		zombieScratch = (GameObject)Resources.Load("RangeTargets/Zombie_Scratch");
		
		// Zombie scratches are parented to an object found by its clone name. If it is absent this
		// is null.
		zombieScratchParent = GameObject.Find("Zombie_ScratchParent(Clone)");
		
		SetupZombieMover();
			break;	
		}
	
		
		//----
		targetAnim = (Animation)gameObject.GetComponent("Animation");
		resetPosition = transform.position;
		
		
		
		//-------------------------- M A R K S M A N S H I P --------------------------------
		//------ EVENTS ------
		
		//---------------------------- R A N D O M   E V E N T--------------
	 
	 if(GlobalControl.CURRENTGAMEMODE == GameMode.ShootingAlleyRandom)
	 {
			if(!damageRandomized)
			{ //-------------- R A N D O M   D A M A G E ---------------
				// This is deterministic per target and event. With sequenceIndex 2 and randomIndex
				// 4, 8 % 11 = 8 > 5, so the multiplier is 1 + 4/5 = 1.8 and maxDamage 25 becomes
				// 45. With sequenceIndex 3, 12 % 11 = 1, so damage is left unchanged.
				if(((sequenceIndex*GlobalControl.CURRENTACTIVEEVENT.randomIndex) % 11) > 5)
				{
					float randomIndex = GlobalControl.CURRENTACTIVEEVENT.randomIndex;
					float multiplier = 1 + (randomIndex/5);
					maxDamage = (int)((float)maxDamage*multiplier);
				}
			}
			
			
			//-------------------------- R A N D O M   M O V E M E N T -------------
			if(((sequenceIndex*GlobalControl.CURRENTACTIVEEVENT.randomIndex) % 7) < 3 && GlobalControl.CURRENTGAMEMODE == GameMode.ShootingAlleyRandom)
			{
				if(targetHasMovement || targetMustMove)
				{
					targetHasMovement = false;
					targetMustMove = false;
		
					OffsetTarget();
				}	
			}
		}		
		
	
		Transform armourTransform = null;
		GameObject bodyArmour = null;
		
		// Runs after the random multiplier, so a target boosted above 150 also shows armour. For
		// example, 100 × 1.8 = 180.
		if(maxDamage > armourHealthCutoff)
		{
			armourTransform = transform.Find("TargetStrut/Target/BodyArmour");
		
			if(armourTransform)
			{
				bodyArmour = armourTransform.gameObject;
				bodyArmour.SetActive(true);
			}
		}
		
		//=============
		StartCoroutine(RecalcRandomAttributes());
		// Update ignores this target until this is set at the end of Init, a frame or more after
		// Start.
		inited = true;
	}
	
	//=====================================
	//			ZOMBIE HANDLER INITIALISATION
	//=====================================
	public virtual void SetupZombieMover()
	{
		isZombieTarget = true;
		OffsetTarget();
	}
	
	//=====================================
	//		RECALC RANDOM ATTRIBUTES
	//=====================================
	public virtual IEnumerator RecalcRandomAttributes()
	{
		if(randomPopup)
		{
			randomPopUpTime = Random.Range(randomPopupRange.x, randomPopupRange.y);
		}
		else
		{
			if(!isPaperTarget)
			{
				// Staggers popups by 0.1 s per sequence index, so index 5 rises 0.5 s after index
				// 0.
				yield return new WaitForSeconds(sequenceIndex * popupTimeOffset);
				TargetPopup();
			}
		}
	}
	
	//===============================
	//---------- INIT --PAPER TARGET
	//===============================
	public virtual void InitPaper()
	{
		paperTarget = (PaperTargetHandler)gameObject.GetComponent(typeof(PaperTargetHandler));
	
		// The hero paper is recognised only by its instantiated clone name.
		if(gameObject.name == "Target_Clamp(Clone)")
			isHeroPaper = true;
		
		if(isHeroPaper)
			paperTarget.RemoveStaticPaper();	
	}
	
	//========================================================= Init Game Mode settings
	public virtual void InitGameModeSettings()
	{
		switch(GlobalControl.CURRENTGAMEMODE)
		{
		case(GameMode.WaveMode):
			// Wave mode adds a trigger collider so OnTriggerEnter can fire for this object.
			gameObject.AddComponent(typeof(BoxCollider));
			gameObject.GetComponent<Collider>().isTrigger = true;
			break;
		
		case GameMode.Zombie:
			zombieAnimation = transform.parent.GetComponent<Animation>();
			break;
		
		}//end switch
	}//end InitGameModeSettings
	
	
	//===================================================== MAKE HIT SOUND
	public virtual IEnumerator MakeHitSound()
	{
		// Only one hit sound at a time per target. The flag is cleared here only when a clip
		// actually played; TargetPopup also clears it.
		if(!makingSound)
		{
			makingSound = true;
		
			// The length check keeps the random index valid. The integer Random.Range excludes its
			// maximum, so the index is 0..Length-1.
			if(hitSound.Length >= 1 && !GlobalControl.AUDIO_DISABLE_SFX)
			{
				AudioHandler.PlaySoundAtPoint(transform.position, hitSound[Random.Range(0, hitSound.Length)]);
				
				// About one hit in three also moans, after a short delay, and only if the target
				// is still up.
				if(zombieMoan && Random.Range(0, 3) == 1)
				{
					yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
					
					if(isReady)
						AudioHandler.PlaySoundAtPoint(transform.position, zombieMoan);
				}
				
				yield return null;
				makingSound = false;
			}
		}
	}//end MakeHitSound
	
	//=============================================
	//		d a m a g e	
	//=============================================
	public virtual int Damage()
	{
		int returnInt = Damage(GlobalControl.CURRENT_AMMO_DAMAGE, Vector3.zero);
			
		return returnInt;
	}
	
	
	//============================================= Damage
	public virtual int Damage(float damageGiven, Vector3 hitPos)
	{
		int awardedScore = 0;
		// The remaining score is taken before this hit is added. The award is the drop in
		// remaining health, clamped to 0..maxDamage. With maxDamage 25 and damage 10, a hit of 8
		// leaves 7 and awards 8. A hit of 20 would leave -5, clamped to 0, so it awards 15 and the
		// excess is not scored.
		int remainingScore = (int)(maxDamage - damage);

		bool passOn = false;

		// The hit sound starts before the downed check, so hits on a downed target still make a
		// sound but return 0.
		StartCoroutine(MakeHitSound());										//make hit sound
		
		
		//==================== HIT ON A DOWNED TARGET - return 0 ============
		if(!isReady)	//target already down
		{
			switch(fallingState)
			{
			case TargetFallingState.NotFalling:
				passOn = true;
			break;
		
			case TargetFallingState.Falling_Destroyed:
				passOn = true;
				OverDamage();
			break;
		
			case TargetFallingState.Falling_Active:
				passOn = true;	
			break;	
			}	
		}	// end if(!isReady)
		
		
		//=============== TARGET UP => SHOW DAMAGE AND AWARD POINTS ==============
		if(!passOn)
		{
			//---------------- 
			if(!instantDeath)
			{
				if(GlobalControl.CURRENTGAMEMODE != GameMode.ShootingAlleyZombie)
				{
					if(fallingState == TargetFallingState.NotFalling)
					{
						targetAnim.Rewind("TakeHit");						
						targetAnim.Play("TakeHit");
					}	
				}	
		
		
				damage += damageGiven;
				
				switch(targetType)
				{
				case TargetType.Circle:
				case TargetType.Default:
				case TargetType.Terrorist:	
				case TargetType.Civilian:
				{
					if(GlobalControl.USETARGETINDICATORS)
					{
						if(targetIndicatorComponent)
							targetIndicatorComponent.Text = (maxDamage - damage).ToString();
					}
	
				}
				break;
				
				}//end switch türp
			}
			else
				damage = maxDamage;
			
			
			float damageTemp = (float)(maxDamage - damage);
			
			damageTemp = Mathf.Clamp(damageTemp, 0, (float)maxDamage);
			
			awardedScore = (int)Mathf.Clamp(remainingScore-damageTemp, 0, maxDamage);
			
			// Civilians drop on any hit, whatever damage is left.
			if(instantDeath || damage >= maxDamage || targetType == TargetType.Civilian)
			{
				StartCoroutine(TargetDrop(TargetFallingState.Falling_Destroyed));
			
				if(GlobalControl.USETARGETINDICATORS)
				{
					if(targetIndicator)
						Destroy(targetIndicator);
				}
			}
		}//end if(!passOn)
		else //target down - no damage done
		{
			return 0;
		}
		
		return awardedScore;		//return 0 to do no damage - calling class can alter as required
	}//-- end damage
	
	
	//============================================== O V E R   D A M A G E ==========================================
	public virtual void OverDamage()
	{
	}
	
	
	//================================================================================================= TARGET POPUP
	//================================================================================================= TARGET POPUP
	//================================ T A R G E T   P O P U P ======TARGET POPUP======================
	//================================================================================================= TARGET POPUP
	//================================================================================================= TARGET POPUP
	//----------- 
	public virtual void TargetPopup() 			//------------ civilian included
	{
		StartCoroutine(TargetPopup(null, null, new Vector3(0,0,0), true));
	}

	//----------- 
	public virtual void TargetPopup(bool indicator)			//------------ civilian included
	{
		StartCoroutine(TargetPopup(null, null, new Vector3(0,0,0), indicator));
	}

	//----------- 
	public virtual void TargetPopup(GameObject hostageAnim)			//------------ civilian included
	{
		StartCoroutine(TargetPopup(hostageAnim, null, new Vector3(0,0,0), true));
	}
	
	//-------------------
	public virtual void TargetPopup(GameObject parentTarget, Vector3 hostageDefaultPosition)			//------------ civilian included
	{
		StartCoroutine(TargetPopup(null, parentTarget, hostageDefaultPosition, true));	
	}
	
	
	//======================= TARGET POPUP ======================
	public virtual IEnumerator TargetPopup(GameObject hostageAnim, GameObject parentTarget, Vector3 hostageDefaultPosition, bool showIndicator)			//------------ civilian included
	{
		isReady = true;
		// Clears a hit-sound lock that may have been left set from an earlier life of this target.
		makingSound = false;									//??? just in case...
		timeActive = Time.time;
		
		// Civilians trigger the hostage warning every time they pop up.
		if(targetType == TargetType.Civilian)
			AudioHandler.LoadAnnounce(Announcement.Radio_HostageWarning);
		

	//=============================== Handle Popup Sound ========================================
		if(popupSound &&!GlobalControl.AUDIO_DISABLE_SFX)
		{
			if(zombieMoan)
				StartCoroutine(MakeGroans());
			else
				AudioHandler.PlaySoundAtPoint(transform.position, popupSound);
		}

		
		
		fallingState = TargetFallingState.NotFalling;
		targetAnim.Rewind("PopUp");
		targetAnim.Play("PopUp");
		
		// In zombie mode, targets other than the init target walk as soon as they rise.
		if(GlobalControl.CURRENTGAMEMODE == GameMode.Zombie && !isInitTarget)
			targetAnim.Play("ZombieWalk");
		
		if(parentTarget)
		{
			transform.parent = parentTarget.transform;
			transform.localPosition = hostageDefaultPosition;
		}
		
		if(GlobalControl.USETARGETINDICATORS)
			StartCoroutine(UpdateIndicator());
		
		
		//=== POP TARGETS === shooting alley , paper, zombie, etc
		switch(targetType)
		{
		case TargetType.Circle:
		case TargetType.Terrorist:
		case TargetType.Civilian:
	
			if(GlobalControl.USETARGETINDICATORS)
			{			
				if(targetIndicator)
				{
					if(showIndicator)
					{
						targetIndicator.SetActive(true);
						targetIndicatorComponent.Text = maxDamage.ToString();

						int[] healthLevel = RangeEvent.rangeTarget_HealthLevels;

						// Indicator colour follows health bands: green up to level 0, blue up to
						// level 1, orange up to level 2, red above. The level array needs at least
						// three entries.
						if(maxDamage <= healthLevel[0])
							targetIndicatorComponent.Color = new Color(0, 1, 0, 0.5f);
						else if(maxDamage <= healthLevel[1])
							targetIndicatorComponent.Color = new Color(0, 0, 1, 0.5f);
						else if(maxDamage <= healthLevel[2])
							targetIndicatorComponent.Color = new Color(1, 0.45f, 0, 1);
						else if(maxDamage >= healthLevel[2])
							targetIndicatorComponent.Color = new Color(1, 0, 0, 0.5f);

					}
				}
			}
			break;
		}		

		
		//=========================== ANIMATION/ MOVEMENT === shooting alley paper onlyy
		if(isShootyTarget)
			SetupShootyTarget();
		
		if(targetHasMovement || targetMustMove)
		{
			if(hostageAnim)
			{
				// Movement waits until the hostage animation has stopped playing.
				while(hostageAnim.GetComponent<Animation>().isPlaying)									//hostage lets go of target..!
				{
					yield return null;
				}
			}
			
			StartCoroutine(MoveTarget());
		}
	}//---------- end target popup
	
	//=========================================
	//			s e t u p    s h o o t y    t a r g e t
	//=========================================
	public virtual void SetupShootyTarget()
	{
		AudioHandler.LoadAnnounce(Announcement.ShootingTargets);
		
		Transform muzzleTransform = transform.Find("TargetStrut/Target/Muzzle_Transform");

		gunshotSound = (AudioClip)Resources.Load("Audio/RangeTarget_Burst");

		warningPulse = (GameObject)Instantiate(Resources.Load("Particles/RangeMuzzles/PS_RedPulse_Fire_1"));
		shootParticles = (GameObject)Instantiate(Resources.Load("Particles/RangeMuzzles/PS_Muzzle_Range_Targets"));

		warningPulse.transform.parent = muzzleTransform;
		shootParticles.transform.parent = muzzleTransform;

		warningPulse.transform.localPosition = Vector3.zero;
		warningPulse.transform.localEulerAngles = Vector3.zero;

		shootParticles.transform.localPosition = Vector3.zero;
		shootParticles.transform.localEulerAngles = Vector3.zero;

		warningPulse.GetComponent<ParticleSystem>().Play();
	 	
		
		// Started by name, so it can also be stopped by name.
		StartCoroutine("ShootTimer");
	}

	//====================================================== T A R G E T   D R O P ====================
	//====================================================== T A R G E T   D R O P ====================
	//==================================================== POP DOWN	
	//====================================================== T A R G E T   D R O P ====================
	//====================================================== T A R G E T   D R O P ====================
	public virtual void TargetDrop()				//---------------- no parameters - no civilian	
	{
		StartCoroutine(TargetDrop(TargetFallingState.Falling_Active));
	}

	//--------- v2 with drop as parameter
	public virtual IEnumerator TargetDrop(TargetFallingState newFallingState)
	{
		isReady = false;
		
		// A dropping target is marked fully spent. Any hit while isReady is false already returns
		// 0.
		damage = maxDamage;
		fallingState = newFallingState;
		
		targetAnim.Rewind("PopDown");
		targetAnim.Play("PopDown");
		
		if(isZombieTarget)
			StartCoroutine(ZombieDismantle());
		
		// The state stays at the passed value until PopDown ends. Only then is it
		// Falling_Destroyed.
		while(targetAnim.isPlaying)								//-wait til animation has finished - dont combine with moving to extents, as restart could find does not stop signal
		{
			yield return null;
		}
		
		fallingState = TargetFallingState.Falling_Destroyed;
		
		if(GlobalControl.USETARGETINDICATORS)
		{
			if(targetIndicator)
				Destroy(targetIndicator);
		}	
	}	
	
	
	//=====================================
	//		ZOMBIE LIMB DROP
	//=====================================
	public virtual IEnumerator ZombieLimbDrop()
	{	
		Transform reviveTransform = transform.Find("TargetStrut/Revive");
		
		if(reviveTransform && targetCentre)
		{
			isReady = false;
			fallingState = TargetFallingState.Falling_Active;
		
			targetAnim.Rewind("PopDown");
			targetAnim.Play("PopDown");
		
			while(targetAnim.isPlaying)
			{
				yield return null;
			}
		
			fallingState = TargetFallingState.Fallen_Revive;
		
		
			// targetCentre glides to the Revive point over 3 to 4.5 s, using the elapsed fraction,
			// and then the zombie pops up again. Without a Revive point the zombie is destroyed
			// instead.
			float randomMovementTime = Random.Range(3.0f, 4.5f);
			Vector3 originalPosition = targetCentre.transform.position;
			Vector3 newPosition;
			float index = 0;
		
			while(index < randomMovementTime)
			{
				newPosition = Vector3.Lerp(originalPosition, reviveTransform.position, index/randomMovementTime);
				
				targetCentre.transform.position = newPosition;
			
				yield return null;
				index += Time.deltaTime;
			}
		
			TargetPopup();
		}//--end if has revive transform
		else
		{
			Debug.Log("Zombie Not set up for revival");
			StartCoroutine(TargetDrop(TargetFallingState.Falling_Destroyed));
		}
	}	
	
	
	//================================ D I S M A N T L E
	public virtual IEnumerator ZombieDismantle()
	{
		// Limbs come off at 70% of the PopDown clip. A 1 s clip dismantles at 0.7 s.
		yield return new WaitForSeconds((targetAnim["PopDown"].length * 0.7f));
			
		if(zombieDestructibles.length > 0)
		{
			DestructableHandler destructible;
			int index = 0;
			
			foreach(DestructableHandler destructibleEntry in zombieDestructibles)
			{
				destructible = (DestructableHandler)destructibleEntry;
				
				if(destructible)
				{
					destructible.Dismantle();
				}
				
				index ++;
			}
		}
	}
	
	//=======================================================
	
	
	
	//================================================================================================ M O V E    T A R G E T
	//================================================================================================ M O V E    T A R G E T
	//---------------- C E N T R E    
	public virtual void CentreTarget()
	{
		// Centre is half the move offset from the reset position.
		transform.position = resetPosition + (targetMoveOffset*0.5f);	
	}
	
	//---------------- MOVE - no parameters- infinite cycle...
	public virtual IEnumerator MoveTarget()
	{
		Vector3 startPos = transform.position;
		Vector3 endPos = new Vector3();
		
		//==================================== Zombie Sequence handler
		GameObject player = null;
		GameObject noEntry = null;
		
		if(isZombieTarget)
		{
			noEntry = GameObject.Find("NoEntry");
			
			if(noEntry)
				player = noEntry;
			else
				player = GameObject.FindWithTag("PlayerControls");
			
			if(player)
			{
				// A zombie walks to the player's x and z at its own starting height. An object
				// named NoEntry takes precedence over the player.
				endPos = new Vector3(player.transform.position.x, resetPosition.y,player.transform.position.z);
				GetComponent<Animation>().Play("ZombieWalk");
			}
			else
			{
				Debug.Log(" couldn't find player");
			
				endPos = resetPosition + targetMoveOffset;
			}
		}
		else
		{	
			endPos = resetPosition + targetMoveOffset;		//end plus , as resetpos already adusted in beheading roll move...
		}
		
		// The loop runs while the target is up. TargetDrop clears isReady, which ends it on the
		// next frame.
		while(isReady)
		{
			if(GlobalControl.CONTROLSENABLED)
			{
				// Movement pauses while controls are disabled.
				movementTransform.position = Vector3.MoveTowards(movementTransform.position, endPos, Time.deltaTime * targetMoveSpeed);
			}	
			
			//---------- target end move - if stopped
			if(targetMovementEndAction == TargetMoveType.PingPong && Vector3.Distance(movementTransform.position, endPos) < 0.01f)	//-- delta offf
			{
					if(endPos != resetPosition)
						endPos = resetPosition;
					else
						endPos = resetPosition + targetMoveOffset;
			}
			else if(targetMovementEndAction == TargetMoveType.Drop && Vector3.Distance(movementTransform.position, endPos) < 0.01f)
			{
					TargetDrop();
			}
			
			else if(targetMovementEndAction == TargetMoveType.Stop && Vector3.Distance(movementTransform.position, endPos) < 0.01f)
			{
					// Stop ends the loop, leaving the target up at the end point.
					Debug.Log(" Target index : " + sequenceIndex + " has finalised it's movement");
					break;
			}
			yield return null;
		}
	}
	
	//=============================================================== RANDOM MOVE TARGET OFFSET
	public virtual void OffsetTarget()
	{
		// The random shift is 5% to 95% of the offset, so the target never starts exactly at
		// either end.
		float randomShift = Random.Range(0.05f, 0.95f);
	
		transform.position = resetPosition + (randomShift * targetMoveOffset);
	}




	//====================================================== L I M B    H I T
	public virtual void LimbHit()
	{
		// Limb hits on a downed target are not counted.
		if(!isReady)
			return;

		limbsHit ++;		
		GlobalControl.legsShotOffThisRange ++;
		
		// The first limb hit only counts. The second drops the target, and zombies revive rather
		// than being destroyed.
		if(limbsHit > 1)
		{
			if(isZombieTarget)
				StartCoroutine(ZombieLimbDrop());
			else
				StartCoroutine(TargetDrop(TargetFallingState.Falling_Destroyed));
		}
	}	
	
	//============================================================ S H O O T   T I M E R  
	public virtual IEnumerator ShootTimer()
	{
		// The target fires every shootDelay seconds while it is up and the player has health left.
		// It stops once it drops.
		while(isReady && RangeEvent.playerHealth > 0)
		{
			yield return new WaitForSeconds(shootDelay);				//waits a short time, plays red report pulse & bark
			
			if(!isReady)
				break;
			
			warningPulse.GetComponent<ParticleSystem>().Stop();
			shootParticles.GetComponent<ParticleSystem>().Play();			//blows shot off...
			
			//---- audio
			AudioHandler.PlaySoundAtPoint(transform.position, gunshotSound);
			
			yield return null;											//wait for frame - to let unity catch up
			// Each shot removes enemyDamage from the shared player health.
			RangeEvent.playerHealth -= RangeEvent.enemyDamage;
			
			yield return new WaitForSeconds(0.1f);						//wait time to display screenss
			
			AudioHandler.PlaySound(AudioHandler.aUIPlayerDamaged);
		}
	}//--------------------------- end shoot timer
	
	
	//======================================
	//			G E T   T I M E
	//======================================
	public virtual float GetTime()
	{
		// Seconds since the last popup.
		float timeCompleted = Time.time - timeActive;
	
		return timeCompleted;
	}//------------------------ this will have to add up
	
	//-------------------
	public virtual float GetDist(Vector3 hitPos)
	{
		float dist = Vector3.Distance(hitPos, targetCentre.position) * 12.0f;	//estimate for distance - there's some angle covered but not too much
		
		return dist;		//is this str8 line or adjusted for targetr
	}//-------------------------- 
	
	
	//=============================== S H O W    N O M I N A T I O N
	//=============================== S H O W    N O M I N A T I O N
	
	//----------------------------- S E T U P    N O M    D I S P L A Y - this could move it to the background
	//----------------------------- S E T U P    N O M    D I S P L A Y - this could move it to the background
	public virtual void ShowNomination(int nominatedID)
	{
		// The nomination displays are optional; without them nothing is shown.
		if(nomTargetDisplay == null)		//its optional - so ignore if not set...
			return;
			
		// An ID outside the array only logs. The loop below then hides every display.
		if(nominatedID >= nomTargetDisplay.Length && debugDisplay)
			print("ShowNomination() failed - ID is larger than the nomTargetDisplay array"); 
		
		bool isCorrect = false;
		for(int i = 0; i < nomTargetDisplay.Length; i++)
		{
			if(i== nominatedID)
				isCorrect = true;
			else
				isCorrect = false;
			
			nomTargetDisplay[i].SetActive(isCorrect);
		}
			
	}//--------- end setup noms
	
	
	
	//===================================================  O N    T R I G G E R    E N T E R  -- - - S H O W    T A R G E T   - -- - - - - - - - --- - -- - - - - - -- -- - - - - - -
	//===================================================  O N    T R I G G E R    E N T E R  -- - - S H O W    T A R G E T   - -- - - - - - - - --- - -- - - - - - -- -- - - - - - - 
	//===================================================  O N    T R I G G E R    E N T E R  
	public virtual IEnumerator OnTriggerEnter(Collider other) 
	{
		if(GlobalControl.CURRENTGAMEMODE == GameMode.WaveMode)
		{
			if(other.tag == "TargetTrigger")
			{
				if(!isReady)
					TargetPopup();
				
				// In wave mode a triggered target stays up for the configured time and then drops
				// if it is still up.
				yield return new WaitForSeconds(GlobalControl.WAVEMODETARGETUPTIME);
				
				if(isReady)
					TargetDrop();
			}
		}
			
	}//-------------- onTrigegr ----------------
	
	
	public virtual void OnDestroy()
	{
		if(GlobalControl.USETARGETINDICATORS)
		{
			if(targetIndicator)
				Destroy(targetIndicator);
		}
	}
	
	
	//================================================================= UPDATE INDICATOR
	public virtual IEnumerator UpdateIndicator() 
	{
		if(PlaybackHandler.PLAYBACK_isPlayback)
		{
			// Indicators are not updated during playback.
			yield break;
		}
		
		bool updateIndicator = true;
		
		// Types without an indicator end this loop after the first frame.
		while(isReady && updateIndicator == true)
		{
			switch(targetType)
			{
			case TargetType.Circle:
			case TargetType.Terrorist:
			case TargetType.Civilian:
	
				if(targetIndicatorTransform != null)
				{
					ShowIndicatorOverPosition(targetIndicatorTransform.position);
	
				}
				break;
		
			default:
					updateIndicator = false;
				
			break;
			}
		yield return null;
		}
	}//------------------- end update indicator
	
	
	//============================================ S H O W    I N D I C A T O R
	public virtual void ShowIndicatorOverPosition(Vector3 indPos)
	{
		if(worldIndicator)
			worldIndicator.localPosition = WorldToEZGUI(indPos);
		else
			return;			//no indicator present
	
		if(GlobalControl.CURRENTGAMEMODE == GameMode.MarksmanRange)
		{	
			// Below magnification 2 the indicator is drawn smaller. Off-screen indicators are
			// always drawn larger than on-screen ones.
			if(GlobalControl.magnificationLevel < 2)
			{
				if(worldIndOutOfBound)
					worldIndicator.localScale = new Vector3(1, 1, 1);
				else
					worldIndicator.localScale = new Vector3(0.65f, 0.65f, 0.65f);
			}
			else
			{
				if(worldIndOutOfBound)
					worldIndicator.localScale = new Vector3(1.25f, 1.25f, 1.25f);
				else
					worldIndicator.localScale = new Vector3(1 , 1, 1);
			}
		}
		else
		{
			// Scale is left alone while a zombie scratch is showing.
			if(!isZombieScratching)
			{
				if(worldIndOutOfBound)
					worldIndicator.localScale = new Vector3(1.25f, 1.25f, 1.25f);
				else
					worldIndicator.localScale = new Vector3(1 , 1, 1);
			}
		}
	}//------- end show indicator over pos
	
	//====================================== W O R L D    T O    E Z G U I
	public virtual Vector3 WorldToEZGUI(Vector3 objPoint)
	{
		if(!mainCam)
			SetupCamera();
		
		Vector3 localCameraPos = mainCamTrans.InverseTransformPoint(objPoint);
		// Points behind the camera have a negative local z. Forcing z to at least 1 projects them
		// in front, so the indicator clamps to a screen edge instead of flipping to the opposite
		// side.
		localCameraPos.z = Mathf.Max(localCameraPos.z, 1);
		
		Vector3 clampedPos;
		clampedPos = new Vector3();
		
		clampedPos = mainCam.WorldToViewportPoint(mainCamTrans.TransformPoint(localCameraPos + worldGUIOffset));
		
		
		
		//---------- on screen check - for indicator scale
		if(clampedPos.x > 1-clampBorderSizeX || clampedPos.x < clampBorderSizeX || clampedPos.y > 1-clampBorderSizeY || clampedPos.y < clampBorderSizeY)
			worldIndOutOfBound = true;
		else
			worldIndOutOfBound = false;
		
		// Keeps the indicator at least 3.6% of the width and 4.9% of the height inside the screen.
		// The out-of-bound flag above is set before this clamp, so it still records whether the
		// point was really off screen.
		clampedPos = new Vector3(Mathf.Clamp(clampedPos.x, clampBorderSizeX, 1-clampBorderSizeX), Mathf.Clamp(clampedPos.y, clampBorderSizeY, 1 - clampBorderSizeY), clampedPos.z);
		
		
		
		//-------------------- Return
		return new Vector3(clampedPos.x*GlobalControl.EZGUI_WIDTH*2 - GlobalControl.EZGUI_WIDTH, clampedPos.y*GlobalControl.EZGUI_HEIGHT*2 - GlobalControl.EZGUI_HEIGHT, 0.5f);
	}//---------------- end world to ezgui
	
	
	//============================================================ M A K E    G R O A N S
	public virtual IEnumerator MakeGroans()
	{
		// Runners scream once on popup.
		if(zombieRunner && !GlobalControl.AUDIO_DISABLE_SFX)
			AudioHandler.PlaySoundAtPoint(transform.position, zombieScream);
		
		// Groans repeat every 2 to 12 s while the zombie is up.
		while(isReady)
		{	
			yield return new WaitForSeconds(Random.Range(minMaxGroanTime.x, minMaxGroanTime.y));
		
			if(!GlobalControl.AUDIO_DISABLE_SFX)
			{
				if(zombieRunner)
					AudioHandler.PlaySoundAtPoint(transform.position, zombieScream);
				else
					AudioHandler.PlaySoundAtPoint(transform.position, zombieMoan);
			}
		}
	}//end make groans
	
	
	
	//============================================ P O L L    D I S T A N C E
	public virtual IEnumerator PollDistance()
	{
		if(!this.mainCam)
			SetupCamera();
		
		yield return new WaitForSeconds(pollTime);
		
		Transform mainCam = null;
	
			mainCam = Camera.main.transform;;

			zombieParent = transform.parent.GetComponent<Animation>();

		while(isReady)
		{
			if(mainCam == null)
			{
				break;
			}
			
			if(!GlobalControl.CURRENTRANGEHANDLER.rangeIsActive)
			{
				break;
			}
			
			// The zombie damages the player each poll, every 0.5 s by default, while its parent
			// animation has stopped or it is within 3 units of the camera.
			if(!zombieParent.isPlaying || Vector3.Distance(mainCam.position, transform.position) < zombieDamageDistance)
			{
				RangeEvent.playerHealth -= RangeEvent.zombieDamage;
				StartCoroutine(ZombieHit());
			}
			
			yield return new WaitForSeconds(pollTime);
		}
	}//----- end Poll Distance
	
	
	//======================================================== Z O M B I E    H I T
	public virtual IEnumerator ZombieHit()
	{
		// Scratches are spaced at least 1.25 s apart. Hits during that window still cost health in
		// PollDistance but show nothing.
		if(yieldScratch)
			yield break;
			
		if(RangeEvent.playerHealth > 0)
		{
			SetupCamera();

			// The scratch reuses the indicator fields, so ShowIndicatorOverPosition positions it.
			targetIndicator = (GameObject)Instantiate(zombieScratch, Vector3.zero, Quaternion.identity);
			targetIndicator.transform.parent = zombieScratchParent.transform;
			worldIndicator = targetIndicator.transform;
			
			
			AudioHandler.PlaySound(AudioHandler.aUIPlayerDamaged);

			ZombieScratch();	
			yield return null;

			isZombieScratching = false;

			yieldScratch = true;
			yield return new WaitForSeconds(1.25f);

			yieldScratch = false;
		}
	}//------------------ en zombie scratch
	
	
	//================================================================= Z O M B I E    I N D I C A T O R S
	public virtual void ZombieScratch() 
	{		
		while(isZombieScratching && zombiePivot != null)
		{
			ShowIndicatorOverPosition(zombiePivot.position);
		}
	}
}	//------- ###  end CLASS  ####  ------------
