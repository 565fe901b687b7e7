/*
 * Holds one friend entry's ID, name, avatar, country and score. The constructor copies each
 * argument into the field of the same name.
 */
using UnityEngine;
[System.Serializable]
public class Friend{
	public  int  friendID ;
	public  string  friendName ;
	public  int  friendAvatarID ;
	public  int  friendCountryID ;
	public  int  friendScore ;


	
	
	
    public  Friend ( int  friendID  , string  friendName  , int  friendAvatarID  , int  friendCountryID  , int  friendScore  ){
	this.friendID = friendID;
		this.friendName = friendName;
		this.friendAvatarID = friendAvatarID;
		this.friendCountryID = friendCountryID;
		this.friendScore = friendScore;
	}
}
