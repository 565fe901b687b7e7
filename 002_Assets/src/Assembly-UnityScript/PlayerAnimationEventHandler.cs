/*
 * Loads four player movement clips and plays them through the shared
 * AudioHandler.audioSourcePlayer, looping or once. Loading only happens in ActionRange mode. In
 * any other mode the clips stay null and initialized stays false, so PlaySound still sets the loop
 * flag but never plays anything. StopSound stops the shared source whatever it is playing.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerAnimationEventHandler : MonoBehaviour {

private bool initialized = false;
private AudioClip runningSound;
private AudioClip vaultingSound;
private AudioClip walkingSound;
private AudioClip slidingSound;

public void Awake() {

  if(GlobalControl.CURRENTGAMEMODE == GameMode.ActionRange) {InitSounds();}
}

public void InitSounds () {

    runningSound = Resources.Load("Audio/RunningLoop", typeof(AudioClip)) as AudioClip;
    vaultingSound = Resources.Load("Audio/Vaulting", typeof(AudioClip)) as AudioClip;
    walkingSound = Resources.Load("Audio/WalkingLoop", typeof(AudioClip)) as AudioClip;
    slidingSound =  Resources.Load("Audio/Sliding", typeof(AudioClip)) as AudioClip;
    // initialized is whatever AudioHandler.InitPlayerAudioSource reports, and playback is blocked
    // while it is false.
    initialized = AudioHandler.InitPlayerAudioSource (gameObject);

}
public void RequestLoopingSound (PlayerSounds soundType) {
    PlaySound(soundType, true);
}

public void RequestSound (PlayerSounds soundType) {
    PlaySound(soundType, false);
}

public void PlaySound (PlayerSounds soundType, bool isLooping) {
      AudioClip soundToPlay = null;

    switch (soundType)
    {
      case PlayerSounds.Breathing:
      // Breathing has no clip of its own and plays the running loop.
      case PlayerSounds.Running:
          soundToPlay = runningSound;
          break;

      case PlayerSounds.Walking:
          soundToPlay = walkingSound;
          break;

      case PlayerSounds.Sliding:
          soundToPlay = slidingSound;
          break;

      case PlayerSounds.Vaulting:
          soundToPlay = vaultingSound;
          break;
    }
  
   // The loop flag is set even when no clip ends up playing.
   AudioHandler.audioSourcePlayer.loop = isLooping;

    if(soundToPlay != null && initialized) {
    	AudioHandler.audioSourcePlayer.clip = soundToPlay;
    	// With SFX disabled the clip is still assigned but not started.
    	if(!GlobalControl.AUDIO_DISABLE_SFX) {AudioHandler.audioSourcePlayer.Play();}
      }
  
}

public void StopSound () {

  AudioHandler.audioSourcePlayer.Stop();
}
}
