/*
 * Builds the shooting alley's default ladder from three events, each with a range suffix, a list
 * index, a random index and a GameMode.
 */
using System;

// The shooting alley's events, in the order the range plays them.
public static class LadderEvents
{
	public static LadderEvent event_Alley_01 = new LadderEvent { eventListIndex = 0, eventRange = "01", randomIndex = 1, rangeMode = GameMode.ShootingAlley };
	
	public static LadderEvent event_Alley_02 = new LadderEvent { eventListIndex = 1, eventRange = "02", randomIndex = 2, rangeMode = GameMode.ShootingAlleyRandom };
	
	public static LadderEvent event_Alley_03 = new LadderEvent { eventListIndex = 2, eventRange = "03", randomIndex = 3, rangeMode = GameMode.ShootingAlleyZombie };
	
	/// <summary>
	/// Static initialisers run in textual order, so the three events exist before this array refers
	/// to them.
	/// </summary>
	public static LadderEvent[] defaultEvents_Alley = new LadderEvent[] { event_Alley_01, event_Alley_02, event_Alley_03 };
}

public static class Ladders
{
	/// <summary>
	/// The event array is the constructor's last argument.
	/// </summary>
	public static Ladder ladder_Default_ShootingAlley = new Ladder("Shooting Alley", "ShootingAlley", WeaponType.Any, 0, 0, 100, 500, 0, new int[0], 10, 20, 20, 40, 0, 5, 3f, 1.5f, 0f, 0.5f, 1f, 3f, 0f, 0.5f, 40, 130, 0, 2, 0, 2, 0, 1, 1, 3, 0, 2, 0, 2, 10, 30, 1f, 3f, 3f, 1f, 30f, 60f, LadderEvents.defaultEvents_Alley);
}
