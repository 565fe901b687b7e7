/*
 * Holds fixed target sequences for two named ranges, each with an action and a marksman table, and
 * returns one row on request. The constructor fills the four jagged arrays. GetRangeSequence
 * chooses a table from the range name in GlobalControl.CURRENTRANGE and the game mode, then
 * returns row id of that table.
 */
using UnityEngine;

[System.Serializable]
public class RangeProgression : MonoBehaviour {

    public int nomTargetRangeLength = 6;
    public int nomTargetMaxPopups = 4;
    public int nomTargetTimeBetweenRounds = 3;
    public int nomTargetUptime = 5;
    private int[][] defaultRange_action;
    private int[][] defaultRange_sniper;
    private int[][] alliedRange_action;
    private int[][] alliedRange_sniper;

    /// <summary>
    /// Each table has two rows: row 0 holds the sequence and row 1 is a one-element array
    /// containing 0. Ids other than 0 and 1 throw IndexOutOfRangeException.
    /// </summary>
    public RangeProgression(){
        defaultRange_action = new int[][]{
            //Basic Training
            new int[]{1,2,4,1,4,2,5,6,7,-1,6,4,2,1,4,2,6,4,1, 8,-1, 11,12,10,14,11,10,12,10,-1, 14,15,16,17,18,15,17,-1, 18,19,20,21,20,19,18,-1, 1,2,4,21,20,1,18},
            new int[1]
        }; 
        defaultRange_sniper = new int[][]{
            new int[]{0,1,2,3,4,5,6,7,8,9,10,9,10,7,9,8,5,4,2,3,1,0},
            new int[1]
        };
        alliedRange_action = new int[][]{
            new int[]{0,1,2,0,1,3,2,5,0,4,1,4,-1, 8,9,7,6,11,7,6,12,14,8,10,13,7,13,7,9,6,12,-1, 16,18,19,17,20,21,16,17,22,25,23,24,22,20,16,15,18,-1, 29,26,35,33,30,26,27,28,32,29,31,34,35,39,37,38},
            new int[1]
        }; 
        alliedRange_sniper = new int[][]{
            new int[]{0,1,2,0,1,3,2,5,1,4,3,6,7},
            new int[1]
        };
    }//end RangeProgression

    public virtual int[] GetRangeSequence(int id){
        // Reads the global game mode at call time, so the result follows whatever mode is current.
        return GetRangeSequence(id,GlobalControl.CURRENTGAMEMODE);
    }
    public virtual int[] GetRangeSequence(int id, GameMode gameMode){
        string tempGot = GlobalControl.CURRENTRANGE;
        // With no current range set, returns null before any table is touched.
        if(tempGot == null){
            return null;
        }
        // Stays null for a range name other than the two handled, or for any mode other than
        // ActionRange or MarksmanRange, so callers must handle null.
        int[] tempReturn = null;
        if(gameMode == GameMode.ActionRange){
            switch(tempGot){
                case "Prefab_DefaultRange":
                    tempReturn = defaultRange_action[id];
                break;
                case "Prefab_AlliedRange":
                    tempReturn = alliedRange_action[id];
                break;
            }//end
        }
        if (gameMode == GameMode.MarksmanRange) {
            switch (tempGot) {
            case "Prefab_DefaultRange":
                    print("Doing da sniper thing ");
                    tempReturn = defaultRange_sniper[id];
                break;
            case "Prefab_AlliedRange":
                    tempReturn = alliedRange_sniper[id];
                break;
            }//end
        }
        // The table's own array is returned, so a caller that edits it changes what later calls
        // return.
        return tempReturn;
    }
}
