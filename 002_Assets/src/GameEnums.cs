/*
 * Declares the enums that the menu, simulator, dealer and ranges switch on: game and showcase
 * modes, popup panels, control styles, announcements, input actions and playback states.
 */
using UnityEngine;

[System.Serializable]
public enum GameMode{
	/// <summary>
	/// Mixes menu screens with range kinds; LadderEvents gives its alley events the three
	/// ShootingAlley modes.
	/// </summary>
	Init,Menu,Simulator,SimulatorLoadInBackground,Dealer,Upgrades,GunSelection,Options,MapviewFreinds,SimpleRange,ShootingAlley,ShootingAlleyRandom,ShootingAlleyZombie,MarksmanRange,ChallengeRange,ActionRange,MultiTargetRange,SideshowRange,FlyingFruitRange,WaveMode,Zombie,Destruction
}
[System.Serializable]
public enum ModMode{
	None,Gun,BuyGuns,Attach,Custom,Special,Ammo,Skin,Crate,Settings
}
[System.Serializable]
public enum ShowcaseMode{
	/// <summary>
	/// ShowcaseHandler sets NoShowcase when it is destroyed, and enables the gun's touch triggers
	/// only in Simulator.
	/// </summary>
	NoShowcase,Lobby,Simulator,Animated,Photo
}
[System.Serializable]
public enum PanelType{
	/// <summary>
	/// MenuInterface.GetPopup maps each value but TabBar to a panel; TabBar yields null, so
	/// HandlePopUp ignores it.
	/// </summary>
	TabBar,SimWeapons,Dialogue,DealerPurchase,AttachPurchase,RangeTutorial,RangeTutorialThin,GenericOptions,DownloadingPopup
}
[System.Serializable]
public enum PanelMode{

}
[System.Serializable]
public enum ControlType{
	/// <summary>
	/// FirstPersonControls turns the camera by screen drags only under Screen.
	/// </summary>
	Screen,Thumbstick,ThumbstickSlide,Tilt,GunSelection
}
[System.Serializable]
public enum LoadedScene{
	Lobby
}
[System.Serializable]
public enum Announcement{
	CountDown,ShootingTargets,NextWaypoint,Congratulations,ExcellentWork,FlawlessVictory,Platinum,Promoted,FullyUpgraded,WeaponUnlocked,ChallengeAccepted,ChallengeWon,ChallengeFailed,StageFailed,CivilianDown,DidntShootAHostage,Radio_Headshot,Radio_HostageHit,Radio_HostageWarning,Radio_Laugh,Radio_MissedReload,Radio_PerfectReload,Radio_Reload,Radio_WatchTargets
}
[System.Serializable]
public enum SimTutModel{
	None,Arrow,Tap
}
[System.Serializable]
public enum InputAction{
	Began,Stationary,Dragged,Released,PinchedIn,PinchedOut
}
[System.Serializable]
public enum PlaybackState{
	idle,replayChallenge,replayReply,replyToChallenge
}
[System.Serializable]
public enum PlayerSounds{
	Breathing,Walking,Running,Sliding,Vaulting
}
