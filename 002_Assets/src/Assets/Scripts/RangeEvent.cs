/*
 * Holds shared static tuning for range events: fixed mode durations, target health tiers, zombie
 * and player damage, and difficulty values for the current event. SetDifficultyValues fills the
 * private difficulty fields from a ladder, and GetDifficultyValue reads them back by index. Until
 * SetDifficultyValues runs, every one of those fields reads as 0.
 */
using UnityEngine;

[System.Serializable]
public class RangeEvent {
    public static int eventRewardIncrement = 25;
    //rangetarget modes
    public static float modeTime_Destruction = 30.0f;
    public static float modeTime_FlyingFruit = 30.0f;
    public static float modeTime_MultiTarget = 30.0f;
    public static float modeTime_SideShow_Easy = 40.0f;
    public static float modeTime_SideShow_Medium = 30.0f;
    public static float modeTIme_SideShow_Hard = 25.0f;
    //rangetarget Info
    public static int[] rangeTarget_HealthLevels = new int[]{40,80,130};
    public static int rangeTarget_DestructableHit;
    public static int rangeTarget_DestructableDestroyed;
    public static int rangeTarget_HostileHit;
    public static int rangeTarget_HostileDropped;
    private static float rangeTarget_upTime;
    private static float rangeTarget_targetHealth;
    private static float rangeTarget_targetMoveSpeed;
    private static float rangeTarget_movingTargetPercent;
    private static float rangeTarget_hpTargetPercent;
    private static int rangeTarget_multiTargets;
    private static int rangeTarget_civTargets;
    private static int rangeTarget_hosTargets;
    //zombie settings
    public static float zombieRunnerSpeed = 3.0f;
    public static int resetPlayerHealth = 100;
    public static int playerHealth = 100;
    public static int zombieDamage = 5;
    public static int enemyDamage = 25;

    public static void SetDifficultyValues(int eventIndex, Ladder currentLadder){
        // The factor is the event's position along the ladder, from 0 for the first event to 1 for
        // the last. For example, with 5 events and index 2 it is 2/4 = 0.5, so each setting lands
        // midway between its min and max. A one-event ladder uses 0 to avoid dividing by zero.
        // Mathf.Lerp clamps the factor, so an index past the end gives the max values.
        float factor = currentLadder.ladderEvents.Length > 1 ? ((float)eventIndex / ((float)currentLadder.ladderEvents.Length-1)) : 0f;
        rangeTarget_upTime = Mathf.Lerp(currentLadder.ladderMinUptime, currentLadder.ladderMaxUptime, factor);
        rangeTarget_targetHealth = Mathf.Lerp(currentLadder.ladderMinHP, currentLadder.ladderMaxHP, factor);
        rangeTarget_hpTargetPercent = Mathf.Lerp(currentLadder.ladderMinHPTargets, currentLadder.ladderMaxHPTargets, factor);
        rangeTarget_targetMoveSpeed = Mathf.Lerp(currentLadder.ladderMinSpeed, currentLadder.ladderMaxSpeed, factor);
        rangeTarget_movingTargetPercent = Mathf.Lerp(currentLadder.ladderMinMoving, currentLadder.ladderMaxMoving, factor);
        // Counts are rounded after interpolation. For example, min 1 and max 4 at factor 0.5 give
        // 2.5, and Mathf.RoundToInt rounds that half to the even value, 2.
        rangeTarget_multiTargets = Mathf.RoundToInt(Mathf.Lerp(currentLadder.ladderMinMulti, currentLadder.ladderMaxMulti, factor));
        rangeTarget_civTargets = Mathf.RoundToInt(Mathf.Lerp(currentLadder.ladderMinCivs, currentLadder.ladderMaxCivs, factor));
        rangeTarget_hosTargets = Mathf.RoundToInt(Mathf.Lerp(currentLadder.ladderMinHostages, currentLadder.ladderMaxHostages, factor));
    }
    /// <summary>
    /// Indices 0 to 4 return float settings and 5 to 7 return integer counts. Any other index
    /// returns 0.
    /// </summary>
    public static float GetDifficultyValue(int difficultyType){
        float tempGetValue = 0;
        int tempGetValueInt = 0;
        switch(difficultyType){
        case 0:
            tempGetValue = rangeTarget_upTime;
            break;
        case 1:
            tempGetValue = rangeTarget_targetHealth;
            break;
        case 2:
            tempGetValue = rangeTarget_targetMoveSpeed;
            break;
        case 3:
            tempGetValue = rangeTarget_movingTargetPercent;
            break;
        case 4:
            tempGetValue = rangeTarget_hpTargetPercent;
            break;
        case 5:
            tempGetValueInt = rangeTarget_multiTargets;
            break;
        case 6:
            tempGetValueInt = rangeTarget_civTargets;
            break;
        case 7:
            tempGetValueInt = rangeTarget_hosTargets;
            break;
        default :
            break;
        }
        // For the count cases the float stays 0, so the int is returned instead. A float setting
        // that is itself 0 also takes this branch, but the int is then 0 too, so the result is
        // unchanged.
        if(tempGetValue == 0)
            return tempGetValueInt;
        return tempGetValue;
    }//end GetDifficultyValue
}
