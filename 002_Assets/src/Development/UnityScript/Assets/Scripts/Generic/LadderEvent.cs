/*
 * Holds one range event's indices, range suffix and game mode.
 */
using System;

[Serializable]
public class LadderEvent
{
	public int eventIndex;
	
	public int eventListIndex;
	
	public string eventRange;
	
	public int randomIndex;
	
	public GameMode rangeMode;
}
