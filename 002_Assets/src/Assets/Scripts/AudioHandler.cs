/*
 * Keeps the game's audio state in static fields. That state is a UI source and a second,
 * pitch-bending UI source for interface sounds, a BGM source for music, a pool of positional
 * sources for world effects, and a player source on the first-person rig. InitUISFX must run
 * first: it builds the pool and the listener object and loads the Resources clips that other code
 * passes to the Play methods. The UI and BGM sources come in through SetUISource and SetBGMSource,
 * and every music call shares that one BGM source, so a new track replaces the current one.
 * Announcements pick a voice clip by name, load it on demand and hold back further announcements
 * until it has had time to finish.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AudioHandler : MonoBehaviour
{
    /// <summary>
    /// Read by InitAudoSourcePool when it allocates the pool arrays and by ReleasePool as its loop
    /// bound, so both expect the same value after init.
    /// </summary>
    public static int numOfAudioSources = 10;

	[System.NonSerialized]
    public static AudioSource UIAudioSource;
	[System.NonSerialized]
    public static AudioSource BGMAudioSource;
	[System.NonSerialized]
    public static AudioSource UIAudioSourceBender;
	
	//SFX UI assets
	[System.NonSerialized]
	public static AudioClip aUICancel;
	[System.NonSerialized]
	public static AudioClip aUINext;
	[System.NonSerialized]
	public static AudioClip aUIButton;
	[System.NonSerialized]
	public static AudioClip aUIEnterStore;
	[System.NonSerialized]
	public static AudioClip aUIFillAmmo;
	[System.NonSerialized]
	public static AudioClip aUIChangeWeapon;
	[System.NonSerialized]
	public static AudioClip aUIOpenCase;
	[System.NonSerialized]
	public static AudioClip aUICloseCase;
	[System.NonSerialized]
	public static AudioClip aUITakePicture;
	[System.NonSerialized]
	public static AudioClip aUIAddUpgradePoint;
	[System.NonSerialized]
	public static AudioClip aUISimAttach;
	[System.NonSerialized]
	public static AudioClip aUISimDetach;
	[System.NonSerialized]
	public static AudioClip aUIOn;
	[System.NonSerialized]
	public static AudioClip aUIOff;
	[System.NonSerialized]
	public static AudioClip aUIAddCamouflague;
	[System.NonSerialized]
	public static AudioClip aUIStamp;
	[System.NonSerialized]
	public static AudioClip aUIScrewOn;
	[System.NonSerialized]
	public static AudioClip aUIWoodSmack;
    [System.NonSerialized]
    public static AudioClip aUIStartRange;
    [System.NonSerialized]
    public static AudioClip aUICoinExplosion;
    [System.NonSerialized]
    public static AudioClip aUIShortBeep;
    [System.NonSerialized]
    public static AudioClip aUIMoneyChange;
    [System.NonSerialized]
    public static AudioClip aUIAchievementPopup;
    [System.NonSerialized]
    public static AudioClip aUIWhoosh;
    [System.NonSerialized]
    public static AudioClip aUILevelUpExplosion;
    [System.NonSerialized]
    public static AudioClip aUIResultMusic;
    [System.NonSerialized]
    public static AudioClip aUIReloadSound;
    [System.NonSerialized]
    public static AudioClip aUIBulletPopout;
    [System.NonSerialized]
    public static AudioClip aUIBuzzer;
    [System.NonSerialized]
    public static AudioClip aUIGrenade;
    [System.NonSerialized]
    public static AudioClip aUIPlayerDamaged;
    [System.NonSerialized]
    public static AudioClip aUIMailSent;
    [System.NonSerialized]
    public static AudioClip aUICollectWinnings;
    [System.NonSerialized]
    public static AudioClip aUIFireWorks;
    [System.NonSerialized]
    public static AudioClip aUIChoirSound;
    [System.NonSerialized]
    public static AudioClip[] aUIUnlockSounds;
    [System.NonSerialized]
    public static AudioClip aUIResultDropDown, aUIResultBarSlide, aUIResultStamp, aUIResultCashCount, aUIResultEnd;

	public static void SetUISource(AudioSource newSource)
	{
		UIAudioSource = newSource;
	}
	
	/// <summary>
	/// The pool and the listener object are built before any clip loads, and the listener object is
	/// parented under /_GlobalControl, so that object must exist when this runs; a second call
	/// builds a second container and a second listener object.
	/// </summary>
	public static void InitUISFX()
	{
        if(GlobalControl.debugDisplay) Debug.Log("Initialising UI Sounds");
		InitAudoSourcePool();
		InitAudioListener();
		// Resources.Load returns null when no asset is at the path, so a missing file leaves the
		// field null instead of throwing; aUINext, aUIButton and aUIScrewOn all load the same
		// clip.
		aUICancel = (AudioClip)Resources.Load("Audio/UI/Back_Cancel", typeof(AudioClip));
		aUINext = (AudioClip)Resources.Load("Audio/UI/RegularNavigation_click", typeof(AudioClip));
		aUIButton = (AudioClip)Resources.Load("Audio/UI/RegularNavigation_click", typeof(AudioClip));
		aUIEnterStore = (AudioClip)Resources.Load("Audio/UI/EnterStoreCashRegister01", typeof(AudioClip));
		aUIFillAmmo = (AudioClip)Resources.Load("Audio/UI/0021_props_plastic_case_open_slide_large_01", typeof(AudioClip));
		aUIChangeWeapon = (AudioClip)Resources.Load("Audio/UI/ChangeWeapon", typeof(AudioClip));
		aUIOpenCase = (AudioClip)Resources.Load("Audio/UI/Case_Open", typeof(AudioClip));
		aUICloseCase = (AudioClip)Resources.Load("Audio/UI/0021_props_plastic_case_latch_open_double_fast_02", typeof(AudioClip));
        aUIAddUpgradePoint = (AudioClip)Resources.Load("Audio/UI/Upgrade_point_02", typeof(AudioClip));
        aUISimAttach = (AudioClip)Resources.Load("Audio/UI/Sim_attach", typeof(AudioClip));
        aUISimDetach = (AudioClip)Resources.Load("Audio/UI/Sim_remove", typeof(AudioClip));
		aUIOn = (AudioClip)Resources.Load("Audio/UI/ON", typeof(AudioClip));
		aUIOff = (AudioClip)Resources.Load("Audio/UI/OFF_click_2", typeof(AudioClip));
        // Uses the untyped Load overload; the explicit cast still works for an audio asset but
        // throws InvalidCastException if the asset at this path is of another type.
        aUIStartRange = (AudioClip)Resources.Load("Audio/UI/Start_Range");
		aUIAddCamouflague = (AudioClip)Resources.Load("Audio/UI/CamouflaguePaintJob", typeof(AudioClip));
		aUIScrewOn = (AudioClip)Resources.Load("Audio/UI/RegularNavigation_click", typeof(AudioClip));
		aUIWoodSmack = (AudioClip)Resources.Load("Audio/UI/impactwood02_ui", typeof(AudioClip));
        aUIShortBeep = (AudioClip)Resources.Load("RangeAudio/ShortBeep", typeof(AudioClip));
        aUIWhoosh = (AudioClip)Resources.Load("RangeAudio/Whoosh", typeof(AudioClip));
        aUIReloadSound = (AudioClip)Resources.Load("Audio/ReloadSound", typeof(AudioClip));
        aUIGrenade = (AudioClip)Resources.Load("Audio/GrenadeExplode", typeof(AudioClip));
        aUIFireWorks = (AudioClip)Resources.Load("Audio/FireWorkPop2", typeof(AudioClip));
        aUIChoirSound = (AudioClip)Resources.Load("Audio/UnlockSounds/UnlockChoir", typeof(AudioClip));
        aUIUnlockSounds = new AudioClip[2];
        aUIUnlockSounds[0] = (AudioClip)Resources.Load("Audio/UnlockSounds/UnlockStinger", typeof(AudioClip));
        aUIUnlockSounds[1] = (AudioClip)Resources.Load("Audio/UnlockSounds/UnlockChime", typeof(AudioClip));
	}
	/// <summary>
	/// Built by InitAudoSourcePool; audioSourcesTrans holds the matching transforms so
	/// PlaySoundAtPoint can move a source without a GetComponent call.
	/// </summary>
	public static AudioSource[] audioSources;
	public static Transform[] audioSourcesTrans;
	/// <summary>
	/// Next pool slot to use; PlaySoundAtPoint wraps it back to 0 once it reaches the array length.
	/// </summary>
	public static int audioSourcesIndex;
	
	//player source
	public static AudioSource audioSourcePlayer;
	
	//global listener
	public static GameObject globalAudioObject;
	public static AudioListener globalAudioListener;
	
	//radio alert
	public static bool isAnnouncing;
	/// <summary>
	/// Time.time before which LoadAnnounce refuses to play, set to the start time plus the loaded
	/// clip's length.
	/// </summary>
	public static float lastAnnounce;
	
	/// <summary>
	/// Snapshots written by MenuPause and read by MenuResume, recording whether each source was
	/// playing when the menu opened.
	/// </summary>
	public static bool playerSoundsActive;
	public static bool musicSoundsActive;

	/// <summary>
	/// The container and each child are marked DontDestroyOnLoad while still root objects, then
	/// parented, so the whole pool survives scene loads.
	/// </summary>
	public static void InitAudoSourcePool()
	{
		audioSources = new AudioSource[numOfAudioSources];
		audioSourcesTrans = new Transform[numOfAudioSources];
		
		//create a container
		GameObject sourcePool = new GameObject("AudioSourceContainer");
		sourcePool.transform.position = Vector3.zero;
		DontDestroyOnLoad(sourcePool);
		
		for(int i = 0; i < numOfAudioSources; i ++)
		{
			GameObject newGO = new GameObject("AudioSource_"+i);
			DontDestroyOnLoad(newGO);
			newGO.transform.parent = sourcePool.transform;
			
			audioSourcesTrans[i] = newGO.transform;
			audioSources[i] = (AudioSource)newGO.AddComponent(typeof(AudioSource));
			// With logarithmic rolloff and maxDistance 50, a sound more than 50 units from the
			// listener stays at the level reached at 50 instead of fading further.
			audioSources[i].rolloffMode = AudioRolloffMode.Logarithmic;
			audioSources[i].maxDistance = 50.0f;
		}
		
		//init the second UI source
        UIAudioSourceBender = (AudioSource)sourcePool.AddComponent(typeof(AudioSource));
	}
	
	/// <summary>
	/// Adds a new AudioSource to the rig on every call; returns false for a null or destroyed rig
	/// and leaves audioSourcePlayer unchanged.
	/// </summary>
	public static bool InitPlayerAudioSource(GameObject fpsRig)
	{
		bool success = false;
		if(fpsRig)
		{
			audioSourcePlayer = (AudioSource)fpsRig.AddComponent(typeof(AudioSource));
			if(audioSourcePlayer) success = true;
		}
		return success;
	}
	
	//release the pool
	public static void ReleasePool()
	{
		// Clears the clips but keeps the pool objects, so PlaySoundAtPoint still works afterwards;
		// audioSources must already be built or this throws.
		for(int i = 0; i < numOfAudioSources; i ++)
		{
			audioSources[i].clip = null;
		}
		
		//null the player audio source as well, as the gameobject will be destroyed on unload anyway
		audioSourcePlayer = null;
	}
	
	//Play a UI sound
	public static void PlayUISound(AudioClip playSound)
	{
		// Does nothing when no UI source is set or SFX are disabled; PlayOneShot lets several UI
		// sounds overlap on the one source instead of cutting each other off.
		if(UIAudioSource && !GlobalControl.AUDIO_DISABLE_SFX)
		{
			UIAudioSource.pitch = 1.0f;
			UIAudioSource.PlayOneShot(playSound);
		}
	}
	
	/// <summary>
	/// Coroutine that delays the UI sound by one frame, then plays it with the same checks as
	/// PlayUISound; it runs only when passed to StartCoroutine.
	/// </summary>
	public static IEnumerator WaitAndPlaySound(AudioClip playSound)
	{
		yield return null;
		while(typeof(AudioListener) == null) yield return null;
		
		if(UIAudioSource && !GlobalControl.AUDIO_DISABLE_SFX)
		{
			UIAudioSource.pitch = 1.0f;
			UIAudioSource.PlayOneShot(playSound);
		}
	}
	
	//Play a UI sound with Pitch
	public static void PlayUISound(AudioClip playSound, float targetPitch)
	{
		// Example: targetPitch 2 plays the clip an octave higher in half the time; the pitch stays
		// on the bender source until the next call sets it.
		if(UIAudioSourceBender && !GlobalControl.AUDIO_DISABLE_SFX)
		{
			UIAudioSourceBender.pitch = targetPitch;
			UIAudioSourceBender.PlayOneShot(playSound);
		}
	}
	
	//Play a UI sound with Pitch and Vol
	public static void PlayUISound(AudioClip playSound, float targetPitch, float vol)
	{
		// vol scales this one-shot only and is multiplied by the source's own volume.
		if(UIAudioSourceBender && !GlobalControl.AUDIO_DISABLE_SFX)
		{
			UIAudioSourceBender.pitch = targetPitch;
			UIAudioSourceBender.PlayOneShot(playSound, vol);
		}

	}

    /// <summary>
    /// Relies on InitUISFX having filled aUIUnlockSounds; before that the array is null and this
    /// throws.
    /// </summary>
    public static void PlayUnlockSound(bool isWeapon)
    {
        int index;
        if (isWeapon) index = 0;
        else index = 1;
        PlayUISound(aUIUnlockSounds[index]);
    }

	
	public static void SetBGMSource(AudioSource newSource)
	{
		BGMAudioSource = newSource;
	}
	
	//SFX BGM assets
	[System.NonSerialized]
	public static AudioClip aBGMusic;
	[System.NonSerialized]
	public static AudioClip aDMusic;
    [System.NonSerialized]
    public static AudioClip aRRMusic;
    [System.NonSerialized]
    public static AudioClip aIRMusic;

	public static void InitBGM()
	{
		//load the clips
		aBGMusic = (AudioClip)Resources.Load("Audio/DefaultBGM", typeof(AudioClip));
		aDMusic = (AudioClip)Resources.Load("Audio/DefaultDM", typeof(AudioClip));
	}
	
	/// <summary>
	/// Plays a clip once, then returns to returnClip, or to aBGMusic when returnClip is null. The
	/// clip check after the wait skips the return if anything else changed BGMAudioSource.clip
	/// meanwhile, so newer music is not overridden. Example: a 12 s stinger waits 12.1 s, finds its
	/// clip still set, stops it and calls PlayBGM with the return track. playMusic must not be
	/// null, since its length is read.
	/// </summary>
	public static IEnumerator PlayBGMThenContinue(AudioClip playMusic, AudioClip returnClip)
	{
		if(!BGMAudioSource || GlobalControl.AUDIO_DISABLE_MUSIC) yield break;
		
		//play the passed BGM
		AudioClip previousMusic = null;
		if(returnClip) previousMusic = returnClip;
		else previousMusic = aBGMusic;
		
		BGMAudioSource.loop = false;
		BGMAudioSource.clip = playMusic;
		BGMAudioSource.Play();
		
		// WaitForSeconds runs on scaled time, so with Time.timeScale at 0 the wait does not finish
		// while the game is paused.
		yield return new WaitForSeconds(playMusic.length + 0.1f);
		
		if(BGMAudioSource.clip == playMusic) 
		{
			BGMAudioSource.Stop();
			PlayBGM(previousMusic);
		}
	}
	
	//play
	public static void PlayBGM(AudioClip playMusic)
	{
		if(BGMAudioSource)
		{
			// Returning early when the same clip is already playing keeps repeated calls from
			// restarting the track.
			if(BGMAudioSource.clip == playMusic && BGMAudioSource.isPlaying) return;
			
			BGMAudioSource.loop = true;
			BGMAudioSource.clip = playMusic;
			// The clip is stored even when music is disabled, so the source always holds the last
			// requested track.
			if(!GlobalControl.AUDIO_DISABLE_MUSIC)BGMAudioSource.Play();
		}
	}
	
	/// <summary>
	/// Same checks as PlayBGM but without looping, so the source falls silent when the clip ends;
	/// nothing here switches back to other music.
	/// </summary>
	public static void PlayBGMOnce(AudioClip playMusic)
	{
		if(BGMAudioSource)
		{
			if(BGMAudioSource.clip == playMusic && BGMAudioSource.isPlaying) return;
			
			BGMAudioSource.loop = false;
			BGMAudioSource.clip = playMusic;
			if(!GlobalControl.AUDIO_DISABLE_MUSIC)BGMAudioSource.Play();
		}
	}
	
	//stop
	public static void StopBGM()
	{
		if(BGMAudioSource) BGMAudioSource.Stop();
	}
	
	//pause
	public static void PauseBGM()
	{
		if(BGMAudioSource) BGMAudioSource.Pause();
	}
	
	//unPause
	public static void ResumeBGM()
	{
		if(BGMAudioSource)
		{
			// Play is called only when a clip is set, so resuming with nothing loaded does
			// nothing.
			if(BGMAudioSource.clip)
			{
				BGMAudioSource.Play();
			}
		}
	}
	
	//PLAY
	public static void PlaySound(AudioClip soundClip)
	{
		// Routes through the positional pool, placing the sound at the world origin.
		PlaySoundAtPoint(Vector3.zero, soundClip);
	}
	
	public static void PlaySoundAtPoint(Vector3 soundPos, AudioClip soundClip)
	{
		if(GlobalControl.AUDIO_DISABLE_SFX) return;
		
		// The wrap check runs before use, so the index is always valid here. With 10 sources, the
		// 11th call reuses slot 0 and cuts off whatever it was playing.
		if(audioSourcesIndex >= audioSources.Length)
		audioSourcesIndex = 0;
		
		audioSourcesTrans[audioSourcesIndex].position = soundPos;
		audioSources[audioSourcesIndex].clip = soundClip;
		audioSources[audioSourcesIndex].Play();
		
		audioSourcesIndex ++;
	}
	
	public static void UpdateAudioSources()
	{
		// Each object tagged AmbientSource must carry an AmbientSoundHandler, or GetComponent
		// returns null and the call throws.
		GameObject[] ambientSources = GameObject.FindGameObjectsWithTag("AmbientSource");
		for(int i = 0; i < ambientSources.Length; i ++)
		{
			((AmbientSoundHandler)ambientSources[i].GetComponent(typeof(AmbientSoundHandler))).SetAudioState();
		}
	}
	
	/// <summary>
	/// Creates only the empty object; MakeAudioListener adds the AudioListener component later and
	/// KillAudioListener removes it, so the listener can come and go while the object stays.
	/// </summary>
	public static void InitAudioListener()
	{
		globalAudioObject = new GameObject("AudioListener");
		globalAudioObject.transform.position = Vector3.zero;
		globalAudioObject.transform.parent = GameObject.Find("/_GlobalControl").transform;
	}
	
	//Make the listener
	public static void MakeAudioListener()
	{
		if(!globalAudioObject) return;
		
		// Keeps the reference in globalAudioListener so KillAudioListener can remove this
		// component.
		globalAudioListener = (AudioListener)globalAudioObject.AddComponent(typeof(AudioListener));
	}
	
	//Remove the listener
	public static void KillAudioListener()
	{
		if(!globalAudioObject) return;
		
		// Destroy takes effect at the end of the frame, after which globalAudioListener tests
		// false.
		if(globalAudioListener)Destroy(globalAudioListener);
	}
	
	public static void ClearAudio()
	{
		// Clears clips like ReleasePool but is bounded by the array length and leaves
		// audioSourcePlayer set.
		for(int i = 0; i < audioSources.Length; i ++)
		{
			audioSources[i].clip = null;
		}
	}

    /// <summary>
    /// Thin entry point; all selection and playback happen in LoadAnnounce.
    /// </summary>
    public static void Announce(Announcement msg)
    {
        LoadAnnounce(msg);
    }

	public static void LoadAnnounce(Announcement msg)
	{
        // isAnnouncing is not set anywhere in this class, so here overlaps are blocked by the
        // lastAnnounce gate. Example: a 2.5 s clip started at Time.time 10 sets lastAnnounce to
        // 12.5, and any request before then is dropped, not queued.
        if (GlobalControl.AUDIO_DISABLE_SFX ||isAnnouncing) return;
		
		//halt if we just played a message
		if(Time.time < lastAnnounce) return;
		
		//general varss
		string announceString = null;
		AudioClip newMessage = null;

        int randomIndex = 0;

        // Cases with variants draw randomIndex from the int overload of Random.Range, whose upper
        // bound is exclusive, so Range(0, 3) yields 0, 1 or 2 and picks evenly among three clips.
        switch (msg)
        {
			case Announcement.FlawlessVictory:
				announceString = "Announcer_Flawless";
				break;
			case Announcement.Platinum:
                randomIndex = (int)Random.Range(0, 3);
				if(randomIndex == 0) announceString = "Announcer_Annihilated";
				if(randomIndex == 1) announceString = "Announcer_Devestating";
				if(randomIndex == 2) announceString = "Announcer_Dominating";
				break;
			case Announcement.ChallengeFailed:
				announceString = "Announcer_ChallengeFailed";
				break;
			case Announcement.ChallengeWon:
				announceString = "Announcer_ChallengeWon";
				break;
			case Announcement.Promoted:
				announceString = "Announcer_Promoted";
				break;
			case Announcement.FullyUpgraded:
				announceString = "Announcer_WellDoneSoldier";
				break;
			case Announcement.ChallengeAccepted:
				announceString = "Announcer_ChallengeAccepted";
				break;
			case Announcement.Congratulations:
				announceString = "Announcer_CongratulationsSoldier";
				break;
			case Announcement.ExcellentWork:
				announceString = "Announcer_ExcellentWork";
				break;
			case Announcement.CountDown:
                randomIndex = (int)Random.Range(0, 3);
				if(randomIndex == 0) announceString = "Radio_CountDown1";
				if(randomIndex == 1) announceString = "Radio_CountDown2";
				if(randomIndex == 2) announceString = "Radio_CountDown3";
				break;
			case Announcement.Radio_Headshot:
                randomIndex = (int)Random.Range(0, 3);
				if(randomIndex == 0) announceString = "Radio_Headshot";
				if(randomIndex == 1) announceString = "Radio_GreatShot";
				if(randomIndex == 2) announceString = "Radio_TargetDown";
                // After the normal pick, a second draw that hits 1 in 1000 replaces it with a rare
                // variant.
                if (Random.Range(0, 1000) == 27) announceString = "Radio_GreatShotKid";
				break;
			case Announcement.Radio_MissedReload:
                // Range(0, 2) returns only 0 or 1, so one of the first two names is chosen.
                randomIndex = (int)Random.Range(0, 2);
				if(randomIndex == 0) announceString = "Radio_MissedIt";
				if(randomIndex == 1) announceString = "Radio_MissedIt2";
				if(randomIndex == 2) announceString = "Radio_Grunt1";
				if(randomIndex == 3) announceString = "Radio_Grunt2";
				break;
			case Announcement.Radio_PerfectReload:
                randomIndex = (int)Random.Range(0, 4);
				if(randomIndex == 0) announceString = "Radio_Perfect";
				if(randomIndex == 1) announceString = "Radio_Perfect2";
				if(randomIndex == 2) announceString = "Radio_PerfectReload1";
				if(randomIndex == 3) announceString = "Radio_Yeah";
				break;
			case Announcement.Radio_Reload:
                randomIndex = (int)Random.Range(0, 2);
				if(randomIndex == 0) announceString = "Radio_Reload2";
				if(randomIndex == 1) announceString = "Radio_Reload";
				break;
			// Both messages share one set of clips through case fall-through; the same pattern
			// joins CivilianDown and Radio_HostageHit below.
			case Announcement.Radio_HostageWarning:
            case Announcement.Radio_WatchTargets:
                randomIndex = (int)Random.Range(0, 3);
				if(randomIndex == 0) announceString = "Radio_Hostage";
				if(randomIndex == 1) announceString = "Radio_DontShootHostages2";
				if(randomIndex == 2) announceString = "Radio_Careful";
				break;
            case Announcement.CivilianDown:
			case Announcement.Radio_HostageHit:
                randomIndex = (int)Random.Range(0, 5);
				if(randomIndex == 0) announceString = "Radio_Focus";
				if(randomIndex == 1) announceString = "Radio_WatchIt";
				if(randomIndex == 2) announceString = "Radio_HostageDown";
				if(randomIndex == 3) announceString = "Radio_Careful";
				if(randomIndex == 4) announceString = "Radio_DontShootHostages1";
				break;
			case Announcement.NextWaypoint:
                randomIndex = (int)Random.Range(0, 6);
				if(randomIndex == 0) announceString = "Radio_Waypoint1";
				if(randomIndex == 1) announceString = "Radio_Waypoint2";
				if(randomIndex == 2) announceString = "Radio_Waypoint3";
				if(randomIndex == 3) announceString = "Radio_Waypoint4";
				if(randomIndex == 4) announceString = "Radio_Waypoint5";
				if(randomIndex == 5) announceString = "Radio_Waypoint6";
				break;
			case Announcement.WeaponUnlocked:
                announceString = "Announcer_WeaponUnlocked";
				break;
            case Announcement.DidntShootAHostage:
                randomIndex = (int)Random.Range(0, 3);
                if (randomIndex == 0) announceString = "Radio_Nice";
                if (randomIndex == 1) announceString = "Radio_Nice2";
                if (randomIndex == 2) announceString = "Radio_NiceWork";
				break;
			case Announcement.StageFailed:
                announceString = "FailSound_2";
				break;
			case Announcement.Radio_Laugh:
                randomIndex = (int)Random.Range(0, 6);
                if (randomIndex == 0) announceString = "Radio_Laugh1";
                if (randomIndex == 1) announceString = "Radio_Laugh2";
                if (randomIndex == 2) announceString = "Radio_Laugh3";
                if (randomIndex == 3) announceString = "Radio_Laugh4";
                if (randomIndex == 4) announceString = "Radio_Laugh5";
                if (randomIndex == 5) announceString = "Radio_Laugh6";
				break;
			case Announcement.ShootingTargets:
				announceString = "Radio_LookOut";
				break;
        }
		
		// The clip path is the chosen name under Audio/, loaded fresh on every announcement.
		newMessage = (AudioClip)Resources.Load(("Audio/"+announceString), typeof(AudioClip));
		// When nothing loads, lastAnnounce stays as it was, so the gate does not hold back the
		// next request.
		if(newMessage) lastAnnounce = Time.time + newMessage.length;
		
		// Played through UIAudioSource, so the voice is non-positional and overlaps other UI
		// sounds rather than replacing them.
		PlayUISound(newMessage);
	}
	
	/// <summary>
	/// aIRMusic must be set before this runs, since InitBGM loads only aBGMusic and aDMusic; a
	/// ladderPack below 2 stops music instead.
	/// </summary>
	public static void PlayInRangeMusic()
	{
        if (GlobalControl.CURRENTACTIVELADDER.ladderPack >= 2)
            PlayBGM(aIRMusic);
        else
            StopBGM();
	}
	
	public static void RestoreMenuMusic()
	{
		PlayBGM(aBGMusic);
	}
	
	/// <summary>
	/// Records what was playing but pauses nothing itself; MenuResume later calls Play on whichever
	/// sources were recorded as playing.
	/// </summary>
	public static void MenuPause()
	{
		if(audioSourcePlayer) playerSoundsActive = audioSourcePlayer.isPlaying;
		if(BGMAudioSource) musicSoundsActive = BGMAudioSource.isPlaying;
	}
	
	public static void MenuResume()
	{
		if(audioSourcePlayer && playerSoundsActive) audioSourcePlayer.Play();
		if(BGMAudioSource && musicSoundsActive) BGMAudioSource.Play();
	}
}
