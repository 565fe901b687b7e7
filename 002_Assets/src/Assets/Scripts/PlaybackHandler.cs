/*
 * Holds static flags for recording, playback, RAM-only and challenge modes, plus the current
 * playback state and a version of 1.1; the flags are shared through the class rather than through
 * any instance.
 */
using UnityEngine;

[System.Serializable]
public class PlaybackHandler : MonoBehaviour
{

	[System.NonSerialized]
	public static bool PLAYBACK_verboseDebug	= false;

	[System.NonSerialized]
	public static bool PLAYBACK_isRecording		= false;
	
	[System.NonSerialized]
	public static bool PLAYBACK_isPlayback		= false;

    [System.NonSerialized]
    public static bool PLAYBACK_ramOnly         = false;

	[System.NonSerialized]
	public static bool PLAYBACK_isChallenge		= false;

	[System.NonSerialized]
	public static PlaybackState PLAYBACK_currentState;
	


	[System.NonSerialized]
	public static int PLAYBACK_MajorVersion		= 1;

	[System.NonSerialized]
	public static int PLAYBACK_MinorVersion		= 1;
    
	#region Main

    public virtual void Main ()
	{
	}
    #endregion
}
