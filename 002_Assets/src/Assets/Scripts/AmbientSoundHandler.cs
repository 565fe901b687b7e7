using UnityEngine;

// An ambient sound of a level: it follows the sound settings.
[System.Serializable]
public class AmbientSoundHandler : MonoBehaviour
{
	public virtual void SetAudioState()
	{
		AudioSource source = (AudioSource)GetComponent(typeof(AudioSource));
		if (!source) return;
		source.mute = GlobalControl.AUDIO_DISABLE_SFX;
		source.volume = GlobalControl.VOLUMEAMBIENT;
	}
}
