/*
 * Declares a Unity component whose state is almost entirely static fields: app and debug switches,
 * tutorial progress flags, the range, weapon and controls now in use, tuning tables, and a
 * catalogue of weapons, attachments, upgrades, camouflage and store items, held one per field and
 * again in grouping arrays. Because the fields are static, every script reads and writes the same
 * values through the class name, and those values outlive scene changes and any GlobalControl
 * instance until the process ends. None of the static fields has a non-default initialiser, so
 * each starts as false, 0, null or its type's zero value until some code assigns it. Grouping
 * arrays hold only what was placed in them when they were filled. A few instance fields sit
 * alongside: public ones Unity serializes with the component, and private ones holding GameObject
 * and button references, price arrays and default bonus values.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public partial class GlobalControl : MonoBehaviour {

	//Global variables defining app behaviour, none of these data structures should be game related
	[NonSerializedAttribute]public static int VERSIONREFERENCE;
	/// <summary>
	/// DEMOBUILD and the unlock switches beside it are plain static bools with no initialiser, so
	/// each reads false from the moment the class is first touched until some code writes true.
	/// Being static, a value written in one scene is still there after loading another, and nothing
	/// here writes it back, so a switch turned on for a test stays on for the whole run.
	/// </summary>
	[NonSerializedAttribute]public static bool DEMOBUILD;
	[NonSerializedAttribute]public static bool UNLOCKALL;
	[NonSerializedAttribute]public static bool HIGHSCOREUNLOCK;
	[NonSerializedAttribute]public static bool UNLOCKEXCLUSIVE;
	[NonSerializedAttribute]public static bool debugDisplay;
	[NonSerializedAttribute]public static bool testPurchasing;
	[NonSerializedAttribute]public static bool challengeDebug; 
	/// <summary>
	/// An int separate from RENDERQUALITY further down; writing either leaves the other untouched,
	/// and both read 0 until assigned, so code that wants the debug value to take effect has to
	/// copy it across explicitly.
	/// </summary>
	[NonSerializedAttribute]public static int DEBUGRENDERQUALITY;
	[NonSerializedAttribute]public static bool AUTORESTOREPURCHASES;
	
	//Debug display
	[NonSerializedAttribute]public static GUIText debugGUIText;
	
	//Day monitoring for rating checks
	[NonSerializedAttribute]public static int timeGateThreshold; //amount of days that must pass before user is prompted
	/// <summary>
	/// The explicit false equals the default every static bool already gets, so it changes nothing
	/// at start-up; these three switches behave exactly like the uninitialised flags around them
	/// and only matter once something sets them to true.
	/// </summary>
	[NonSerializedAttribute]public static bool DEBUGTIMEGATE = false; //debug method to return true to prompt the user
	[NonSerializedAttribute]public static bool DEBUGRATEAPP = false; //debug method to pass through app store rating screen
	[NonSerializedAttribute]public static bool DEBUGRANK = false; //debug method to view review prompt on rank advancement
	/// <summary>
	/// An int defaulting to 0 with no tie to the DEBUGRANK bool above, so setting the amount alone,
	/// or the bool alone, leaves the other at its default.
	/// </summary>
	[NonSerializedAttribute]public static int DEBUGRANKAMOUNT;
	[NonSerializedAttribute]public static bool LOGREVIEWNAG;
	
	//Table for default user scores. Stored here as is not necessary to populate with any save game data
	[NonSerializedAttribute]public static int[] USERSCORES;
	/// <summary>
	/// USERSCORES, this array and USEREVENTRESULTS are each null until assigned, and the
	/// declarations tie neither their lengths nor their order together. Reading any element first
	/// throws NullReferenceException, and code that walks two of them with one index needs them
	/// filled to matching lengths, or the shorter one throws IndexOutOfRangeException.
	/// </summary>
	[NonSerializedAttribute]public static int[] USEREVENTSCORES;
	[NonSerializedAttribute]public static string[] USEREVENTRESULTS;
	
	//Debugging Properties
	[NonSerializedAttribute]public static bool DEBUGOVERWRITEBUNDLES;
	[NonSerializedAttribute]public static bool DEBUGLOADASSETSFROMPATH;
	/// <summary>
	/// Null until assigned. C# string concatenation treats a null operand as nothing, so a bundle
	/// name built with this suffix before it is set quietly comes out without a suffix instead of
	/// throwing; a load under the wrong name is the symptom to look for.
	/// </summary>
	[NonSerializedAttribute]public static string PARSEBundleUpdateSuffix;
	
	/// <summary>
	/// Static handle to a GlobalControl, distinct from the private _instance field at the end;
	/// assigning one does not set the other, so readers of each must agree on which is filled.
	/// Because GlobalControl is a UnityEngine.Object, if the referenced component is destroyed, a
	/// check such as SELFREFERENCE == null returns true through Unity's overloaded equality even
	/// though the C# reference is still held.
	/// </summary>
	[NonSerializedAttribute]public static GlobalControl SELFREFERENCE;
	[NonSerializedAttribute]public static bool EMITPARTICLES;
	/// <summary>
	/// A float with no initialiser, so 0 until set; anything scaled by it collapses to nothing,
	/// e.g. a base count of 20 times 0 gives 0, while EMITPARTICLES above can still be true because
	/// the two are set independently.
	/// </summary>
	[NonSerializedAttribute]public static float EMITMULTIPLIER;
	/// <summary>
	/// Int defaulting to 0, the same value an assigned lowest setting could also hold, so reading 0
	/// here does not show whether it was ever set.
	/// </summary>
	[NonSerializedAttribute]public static int RENDERQUALITY;
	[NonSerializedAttribute]public static bool DEGRADESHADERS;
	/// <summary>
	/// The three volume floats start at 0 and are independent of one another and of the
	/// AUDIO_DISABLE flags further down. Unity's AudioSource treats a volume of 0 as silent, so a
	/// volume applied before being set mutes that channel without any error.
	/// </summary>
	[NonSerializedAttribute]public static float VOLUMEAMBIENT;
	[NonSerializedAttribute]public static float VOLUMEMUSIC;
	[NonSerializedAttribute]public static float VOLUMESOUND;
	/// <summary>
	/// TARGETSOUNDRANGE starts at 0 and TARGETROLLOFFMODE at the enum's zero value, since neither
	/// has an initialiser; applying them to audio sources before assignment passes those defaults
	/// on rather than failing.
	/// </summary>
	[NonSerializedAttribute]public static float TARGETSOUNDRANGE;
	[NonSerializedAttribute]public static AudioRolloffMode TARGETROLLOFFMODE;
	[NonSerializedAttribute]public static bool LOWMEMORYDEVICE;
	/// <summary>
	/// Float ratio defaulting to 0; a value multiplied by it before assignment yields 0, so
	/// anything it drives does not respond, while dividing by it gives Infinity rather than an
	/// exception, because float division by zero does not throw.
	/// </summary>
	[NonSerializedAttribute]public static float CAMERATOUCHRATIO;
	[NonSerializedAttribute]public static bool USECAMERACOLLISION;
	[NonSerializedAttribute]public static bool USEPAPERTARGETEXTRACAMERA;
	[NonSerializedAttribute]public static bool USETARGETINDICATORS;
	/// <summary>
	/// Each of these feature switches is its own static bool defaulting to false; none is derived
	/// from another, so enabling one implies nothing about the rest, and any combination, including
	/// contradictory ones, can be set at once.
	/// </summary>
	[NonSerializedAttribute]public static bool RANGETOSHOWCASE;
	[NonSerializedAttribute]public static bool LOCKCHALLENGES;
	[NonSerializedAttribute]public static bool OFFLINEAMMOREGEN;
	[NonSerializedAttribute]public static bool CHRISTMASHATS;
	[NonSerializedAttribute]public static bool DEALERFULLVIEW;
	[NonSerializedAttribute]public static bool DEALERSHOWSTATS;
	[NonSerializedAttribute]public static bool USESLIDINGTRIGGERS;
	/// <summary>
	/// A float with no initialiser, so 0 until assigned; any wait tested as elapsed &gt;=
	/// MESSAGEWAITTIME is met at once while it is 0, since an elapsed time of 0.0 already equals
	/// it.
	/// </summary>
	[NonSerializedAttribute]public static float MESSAGEWAITTIME;
	[NonSerializedAttribute]public static bool CAPTURINGFOOTAGE;
	
	//Achievement Display Settings
	[NonSerializedAttribute]public static bool AUTOATTACHACTIVE;
	/// <summary>
	/// ACHIEVEMENTROWS is an int and ACHIEVEMENTSPACING a float, so they behave differently while
	/// still 0: integer division or modulo by the row count throws DivideByZeroException, while
	/// float arithmetic with a 0 spacing just produces 0 offsets, and float division by it gives
	/// Infinity.
	/// </summary>
	[NonSerializedAttribute]public static int ACHIEVEMENTROWS;
	[NonSerializedAttribute]public static float ACHIEVEMENTSPACING;
	[NonSerializedAttribute]public static bool DISPLAYALLACHIEVEMENTS;
	
	//Simulator Tutorial Events
	[NonSerializedAttribute]public static bool SIMTUTORIALON;
	/// <summary>
	/// Each simulator tutorial stage has its own independent bool rather than one shared step
	/// value, so nothing in the types stops two stages being true at once or a later stage being
	/// set before an earlier one; any ordering of the tutorial must be kept by the code that flips
	/// them.
	/// </summary>
	[NonSerializedAttribute]public static bool SIMTUTORIALORBIT;
	[NonSerializedAttribute]public static bool SIMTUTORIALZOOM;
	[NonSerializedAttribute]public static bool SIMTUTORIALPAN;
	[NonSerializedAttribute]public static bool SIMTUTORIALZOOMOUT;
	[NonSerializedAttribute]public static bool SIMTUTORIALREWARD;
	/// <summary>
	/// REWARD and REWARDCLOSED are separate flags, so a reward can be marked as shown while its
	/// closing is not yet recorded; code waiting for the close has to test the second flag, not the
	/// first.
	/// </summary>
	[NonSerializedAttribute]public static bool SIMTUTORIALREWARDCLOSED;
	[NonSerializedAttribute]public static bool SIMTUTORIALCATEGORYSELECTION;
	
	//MyGuns Tutorial
	[NonSerializedAttribute]public static bool MYGUNSTUTORIALON;
	/// <summary>
	/// These flags, like all the tutorial state in this class, live only in memory: static fields
	/// are not written to disk, and Unity does not serialize statics, so they are all false again
	/// after a restart unless something saves and restores them.
	/// </summary>
	[NonSerializedAttribute]public static bool MYGUNSTUTORIALREWARD;
	[NonSerializedAttribute]public static bool MYGUNSTUTORIALMYGUNSOPENED;
	[NonSerializedAttribute]public static bool MYGUNSTUTORIALMYGUNSCLOSED;
	
	//Aiming Range Tutorials
	[NonSerializedAttribute]public static bool RANGETUTORIALON;
	/// <summary>
	/// RANGETUTORIALON, AIMINGTUTORIALON and SHOOTTUTORIALON are independent, so the range tutorial
	/// can be marked off while its aiming or shooting part is still on; TUTORIALSTARTREADY is
	/// likewise a separate gate that nothing here links to them.
	/// </summary>
	[NonSerializedAttribute]public static bool AIMINGTUTORIALON;
	[NonSerializedAttribute]public static bool SHOOTTUTORIALON;
	[NonSerializedAttribute]public static bool TUTORIALSTARTREADY;
	/// <summary>
	/// NEWRANGE and EXITRANGE are separate bools rather than one state, so both can be true
	/// together; because a static keeps its value between frames and scenes, readers that act on
	/// entering or leaving must clear the flag themselves or the same event is seen again.
	/// </summary>
	[NonSerializedAttribute]public static bool AIMINGTUTORIALNEWRANGE;
	[NonSerializedAttribute]public static bool AIMINGTUTORIALEXITRANGE;
	
	//Event Tutorials
	[NonSerializedAttribute]public static bool EVENTTUTORIALNEWEVENT;
	/// <summary>
	/// The seven event-tutorial flags are set and cleared one by one; pairs such as EXIT and
	/// EXITSHOWN carry no link in their types, so code that sets one without the other leaves them
	/// disagreeing until both are written.
	/// </summary>
	[NonSerializedAttribute]public static bool EVENTTUTORIALSTARTED;
	[NonSerializedAttribute]public static bool EVENTTUTORIALCHOSEN;
	[NonSerializedAttribute]public static bool EVENTTUTORIALREWARD;
	[NonSerializedAttribute]public static bool EVENTUTORIALREWARDCLOSED;
	[NonSerializedAttribute]public static bool EVENTTUTORIALEXIT;
	[NonSerializedAttribute]public static bool EVENTTUTORIALEXITSHOWN;
	
	//Amber Tutorials
	[NonSerializedAttribute]public static bool DEALERTUTORIALON;
	/// <summary>
	/// REWARD, REWARDDUE and REWARDCLOSED are three separate bools, giving eight possible
	/// combinations; the declarations enforce no sequence among them, so REWARDDUE being false does
	/// not by itself show that a reward was handed out.
	/// </summary>
	[NonSerializedAttribute]public static bool DEALERTUTORIALENTERED;
	[NonSerializedAttribute]public static bool DEALERTUTORIALSWIPED;
	[NonSerializedAttribute]public static bool DEALERTUTORIALREWARD;
	[NonSerializedAttribute]public static bool DEALERTUTORIALREWARDDUE;
	[NonSerializedAttribute]public static bool DEALERTUTORIALREWARDCLOSED;
	
	//Control State
	[NonSerializedAttribute]public static bool SIMCONTROLSALLOWED;
	
	//Argument cache requirements
	[NonSerializedAttribute]public static bool ALLITEMSOWNED;
	/// <summary>
	/// ALLITEMSOWNED and CRATEACTIVE hold results computed elsewhere; they start false and change
	/// only when assigned, so after the data they summarise changes they stay stale until
	/// recomputed.
	/// </summary>
	[NonSerializedAttribute]public static bool CRATEACTIVE;
	
	//range progression values
	[NonSerializedAttribute]public static int[] RANKINCREMENTS;
	/// <summary>
	/// Starts false and, being static, survives scene loads, so a level-up marked pending before a
	/// scene change is still pending after it until something clears it; RANKINCREMENTS above is
	/// null until assigned, and indexing it first throws NullReferenceException.
	/// </summary>
	[NonSerializedAttribute]public static bool LEVELUPPENDING;
	
	//weapon pack
	[NonSerializedAttribute]public static int[] NEWPACKWEAPONS;
	/// <summary>
	/// NEWPACKWEAPONS above is an int[] that stays null until assigned; this bool is an independent
	/// switch that starts false and is not derived from whether that array has content.
	/// </summary>
	[NonSerializedAttribute]public static bool platformSpecificNewWeapons;
	
	//rank definitions
	[NonSerializedAttribute]public static Rank rankName_rank1;
	/// <summary>
	/// Thirty-four Rank fields, rank1 through rank34, each at its type's default until assigned.
	/// They are independent of RANKTITLES below: filling that array copies each field's current
	/// value into a slot, so reassigning rankName_rank5 later leaves the array slot holding what
	/// rank5 had when the array was built.
	/// </summary>
	[NonSerializedAttribute]public static Rank rankName_rank2;
	[NonSerializedAttribute]public static Rank rankName_rank3;
	[NonSerializedAttribute]public static Rank rankName_rank4;
	[NonSerializedAttribute]public static Rank rankName_rank5;
	[NonSerializedAttribute]public static Rank rankName_rank6;
	[NonSerializedAttribute]public static Rank rankName_rank7;
	[NonSerializedAttribute]public static Rank rankName_rank8;
	[NonSerializedAttribute]public static Rank rankName_rank9;
	[NonSerializedAttribute]public static Rank rankName_rank10;
	[NonSerializedAttribute]public static Rank rankName_rank11;
	[NonSerializedAttribute]public static Rank rankName_rank12;
	[NonSerializedAttribute]public static Rank rankName_rank13;
	[NonSerializedAttribute]public static Rank rankName_rank14;
	[NonSerializedAttribute]public static Rank rankName_rank15;
	[NonSerializedAttribute]public static Rank rankName_rank16;
	[NonSerializedAttribute]public static Rank rankName_rank17;
	[NonSerializedAttribute]public static Rank rankName_rank18;
	[NonSerializedAttribute]public static Rank rankName_rank19;
	[NonSerializedAttribute]public static Rank rankName_rank20;
	[NonSerializedAttribute]public static Rank rankName_rank21;
	[NonSerializedAttribute]public static Rank rankName_rank22;
	[NonSerializedAttribute]public static Rank rankName_rank23;
	[NonSerializedAttribute]public static Rank rankName_rank24;
	[NonSerializedAttribute]public static Rank rankName_rank25;
	[NonSerializedAttribute]public static Rank rankName_rank26;
	[NonSerializedAttribute]public static Rank rankName_rank27;
	[NonSerializedAttribute]public static Rank rankName_rank28;
	[NonSerializedAttribute]public static Rank rankName_rank29;
	[NonSerializedAttribute]public static Rank rankName_rank30;
	[NonSerializedAttribute]public static Rank rankName_rank31;
	[NonSerializedAttribute]public static Rank rankName_rank32;
	[NonSerializedAttribute]public static Rank rankName_rank33;
	[NonSerializedAttribute]public static Rank rankName_rank34;
	/// <summary>
	/// Because the array is a separate object, a lookup here and a read of the matching rankName
	/// field can disagree if either is replaced after filling; an array holding all 34 named ranks
	/// has indices 0 to 33, so rank N stored in order sits at index N - 1.
	/// </summary>
	[NonSerializedAttribute]public static Rank[] RANKTITLES;
	
	//data location constants for prefab and bundle isolation and loading
	[NonSerializedAttribute]public static string RANGEPREFABLOCATION; //range prefab base location
	/// <summary>
	/// These location strings and CONTROL_FPS_NAME are null until assigned, and a path built from a
	/// null base becomes just the appended part because C# concatenation ignores null; a load that
	/// fails on a too-short path is the sign one was read too early.
	/// </summary>
	[NonSerializedAttribute]public static string WEAPONPREFABLOCATION; //weapon prefab base location
	[NonSerializedAttribute]public static string RANGEWEAPONPREFABLOCATION; //range weapon prefab base location
	[NonSerializedAttribute]public static string CONTROL_FPS_NAME; //name of first person controls for simulator range

	/// <summary>
	/// The editor and device prefixes are two separate strings and SAVELOCATIONPREFIX a third; none
	/// is computed from the others in the declaration, so choosing between them and copying the
	/// choice into SAVELOCATIONPREFIX has to happen before any save path is built from it.
	/// </summary>
	[NonSerializedAttribute]public static string STORAGEPREFIX_EDITOR;
	[NonSerializedAttribute]public static string STORAGEPREFIX_DEVICE;
	[NonSerializedAttribute]public static string SAVELOCATIONPREFIX;
	
	//unit conversion factor constants
	[NonSerializedAttribute]public static float UNITCONVERSIONFACTOR;
	
	//menu control values
	[NonSerializedAttribute]public static PanelMode PANELMODE;
	
	//hit multiplier statics
	[NonSerializedAttribute]public static float HEADSHOTBONUS;
	/// <summary>
	/// OVERDAMAGEBONUS and OVERDAMAGEDELAY, like HEADSHOTBONUS above, are floats that start at 0;
	/// used as a multiplier, a 0 bonus wipes out what it scales (150 * 0 = 0), while added as an
	/// amount it leaves the score unchanged, so how a reader applies them decides what an unset
	/// value does.
	/// </summary>
	[NonSerializedAttribute]public static float OVERDAMAGEBONUS;
	[NonSerializedAttribute]public static float OVERDAMAGEDELAY;
	
	//score comparison values
	[NonSerializedAttribute]public static float STATDIFFERENCE;

	//medal grade cutoff values
	[NonSerializedAttribute]public static int BRONZECUTOFF;
	/// <summary>
	/// The four medal cutoffs are independent ints, all 0 until assigned, so nothing enforces
	/// bronze &lt;= silver &lt;= gold &lt;= platinum; whatever assigns them must keep that order,
	/// and while all are 0 a score of 0 already equals every cutoff.
	/// </summary>
	[NonSerializedAttribute]public static int SILVERCUTOFF;
	[NonSerializedAttribute]public static int GOLDCUTOFF;
	[NonSerializedAttribute]public static int PLATINUMCUTOFF;
	
	//current game mode control functions
	[NonSerializedAttribute]public static LoadedScene CURRENTSCENE;
	/// <summary>
	/// CURRENTRANGE is a name string and CURRENTRANGEHANDLER an object reference; they are not
	/// linked, so switching ranges means updating both or they describe different ranges.
	/// </summary>
	[NonSerializedAttribute]public static string CURRENTRANGE;
	[NonSerializedAttribute]public static SpawnedRangeHandler CURRENTRANGEHANDLER;
	[NonSerializedAttribute]public static RangeGunHandler CURRENTGUNHANDLER;
	[NonSerializedAttribute]public static GameMode CURRENTGAMEMODE;
	/// <summary>
	/// CURRENTCONTROLS, CURRENTSKYCAM and CURRENTRANGEGUN are GameObject statics, so they keep
	/// their references after the scene holding those objects unloads. Unity's overloaded == then
	/// reports them equal to null, yet the field is not cleared, so ReferenceEquals or the ?.
	/// operator still sees an object, and touching it throws MissingReferenceException.
	/// </summary>
	[NonSerializedAttribute]public static GameObject CURRENTCONTROLS;
	/// <summary>
	/// CURRENTCONTROLTYPE and CURRENTTHUMBSTICKCONTROLS are written separately, so the recorded
	/// control type and the thumbstick reference can disagree after only one of them is changed.
	/// </summary>
	[NonSerializedAttribute]public static ControlType CURRENTCONTROLTYPE;
	[NonSerializedAttribute]public static FirstPersonControls CURRENTTHUMBSTICKCONTROLS;
	[NonSerializedAttribute]public static GameObject CURRENTSKYCAM;
	[NonSerializedAttribute]public static GameObject CURRENTRANGEGUN;
	/// <summary>
	/// A float field of view starting at 0, which no camera can usefully render with, so it has to
	/// be assigned before being applied to a camera.
	/// </summary>
	[NonSerializedAttribute]public static float CURRENTRANGEFOV;
	[NonSerializedAttribute]public static WeaponType CURRENTWEAPONTYPE;
	/// <summary>
	/// As an int it holds up to 2147483647; C# arithmetic is unchecked by default, so incrementing
	/// past that wraps to -2147483648 instead of throwing, which breaks uniqueness only after that
	/// many runs in one process, since the static resets to 0 on restart.
	/// </summary>
	[NonSerializedAttribute]public static int CURRENTGAMEID; //used to uniquely identify game runs in the simulator
	
	//current active configuration references
	[NonSerializedAttribute]public static string ACTIVEPACK;
	/// <summary>
	/// ACTIVEPACK, ACTIVEWEAPON and ACTIVEAMMO are set separately, so the declarations do not keep
	/// the ammo in step with the weapon; selecting a weapon without also refreshing ACTIVEAMMO
	/// leaves the earlier ammo choice in place.
	/// </summary>
	[NonSerializedAttribute]public static Weapon ACTIVEWEAPON;
	[NonSerializedAttribute]public static AttributeUpgrade ACTIVEAMMO;
	[NonSerializedAttribute]public static Weapon SALEWEAPON;
	
	//current weapon on display in the dealer, for easy access by tutorial
	[NonSerializedAttribute]public static Weapon DEALERDISPLAYWEAPON;
	
	//reference to last active weapon
	[NonSerializedAttribute]public static Weapon PREVIOUSWEAPON;
	
	//current selected special attachment references
	[NonSerializedAttribute]public static Attachment ACTIVESCOPE;
	/// <summary>
	/// The special-attachment slots are typed Attachment and start null; SECONDARYSCOPE is
	/// independent of ACTIVESCOPE, so both may be set, both null, or the secondary set while the
	/// primary is null.
	/// </summary>
	[NonSerializedAttribute]public static Attachment SECONDARYSCOPE;
	[NonSerializedAttribute]public static Attachment ACTIVELAUNCHER;
	[NonSerializedAttribute]public static Attachment ACTIVEFLASHLIGHT;
	
	//current active weapon config
	[NonSerializedAttribute]public static ShootingRange CURRENTSHOOTINGRANGE;
	[NonSerializedAttribute]public static StorageManager.WeaponConfig ACTIVEWEAPONCONFIG;
	/// <summary>
	/// PREVIOUSGAMEMODE and PREVIOUSWEAPON hold the earlier values only if copied from
	/// CURRENTGAMEMODE and ACTIVEWEAPON before those are overwritten; with the two assignments in
	/// the other order, both fields end up with the new value and the earlier one is lost.
	/// </summary>
	[NonSerializedAttribute]public static GameMode PREVIOUSGAMEMODE;
	
	//additional functions
	[NonSerializedAttribute]public static SimGUIFunctions CURRENTSIMGUIFUNCTIONS; //reference to the simulator GUI functions class for above/below arming display
	
	//showcase mode settings
	[NonSerializedAttribute]public static ShowcaseMode SHOWCASEMODE;
	
	//theshold for if attachments are usable in the simulator and new items are usable in the dealer
	[NonSerializedAttribute]public static bool ATTACHMENTDEBUG;
	/// <summary>
	/// ATTACHMENTDEBUG, ALLITEMSDEBUG and SHOWUNPURCHASEDATTACHMENTS are independent bools starting
	/// false; turning one on does not turn on the others.
	/// </summary>
	[NonSerializedAttribute]public static bool ALLITEMSDEBUG;
	[NonSerializedAttribute]public static bool SHOWUNPURCHASEDATTACHMENTS;
	
	//simulator follow up purchase prompt
	[NonSerializedAttribute]public static StoreItem SIMFOLLOWUPPURCHASE;
	
	//Simulator options
	[NonSerializedAttribute]public static bool SIMULATOR_LIMITEDAMMO;
	[NonSerializedAttribute]public static bool SIMULATOR_NORMALMOTION;
	[NonSerializedAttribute]public static bool SIMMULTITOUCHENABLED;
	/// <summary>
	/// REFLEXSIGHTMULTIPLIER starts at 0 while the option bools beside it start false; a multiplier
	/// left at 0 removes whatever it scales, which is a stronger effect than a bool that merely
	/// leaves an option off.
	/// </summary>
	[NonSerializedAttribute]public static float REFLEXSIGHTMULTIPLIER;
		
	//Player control enabled
	[NonSerializedAttribute]public static bool CONTROLSENABLED;
	/// <summary>
	/// CONTROLSENABLED and CONTROLSLOCK are two separate bools, so four combinations are possible,
	/// including enabled and locked at once; neither is computed from the other, and both start
	/// false, so controls read as disabled until set.
	/// </summary>
	[NonSerializedAttribute]public static bool CONTROLSLOCK;
	
	//Control sensitivity multipliers
	[NonSerializedAttribute]public static float CONTROLMULTIPLIER;
	/// <summary>
	/// CONTROLMULTIPLIER above starts at 0 like every float here, so an input scaled by it, say 3.5
	/// * 0, gives 0 until it is assigned; AIMASSISTENABLED is a separate switch that starts false.
	/// </summary>
	[NonSerializedAttribute]public static bool AIMASSISTENABLED;
	
	//wave mode target up time
	[NonSerializedAttribute]public static float WAVEMODETARGETUPTIME;
	
	//decal maximums for range
	[NonSerializedAttribute]public static int DECAL_MAXIMUM;
	/// <summary>
	/// DECAL_MAXIMUM and MASKEDDECAL_MAXIMUM are independent int limits starting at 0; a cap
	/// checked as count &lt; maximum permits nothing while it is 0, since 0 &lt; 0 is false.
	/// </summary>
	[NonSerializedAttribute]public static int MASKEDDECAL_MAXIMUM;

	//score counters for challenge completion monitoring
	[NonSerializedAttribute]public static int RANGETARGETSHIT;
	/// <summary>
	/// These challenge counters are static ints, so they keep counting across ranges and scene
	/// loads; a per-range total needs them reset to 0 when a range begins, or hits from the
	/// previous range are added in.
	/// </summary>
	[NonSerializedAttribute]public static int RANGETARGETSDROPPED;
	[NonSerializedAttribute]public static int RANGEDESTRUCTIBLESHIT;

	//game mode lengths
	[NonSerializedAttribute]public static float DESTRUCTION_MODE_TIME;
	/// <summary>
	/// DESTRUCTION_MODE_TIME and MULTI_MODE_TIME are floats and CURRENT_AMMO_DAMAGE an int, all 0
	/// until set; the int cannot hold fractions, so storing a float damage such as 12.7 with an
	/// (int) cast keeps 12.
	/// </summary>
	[NonSerializedAttribute]public static float MULTI_MODE_TIME;
	[NonSerializedAttribute]public static int CURRENT_AMMO_DAMAGE;
	
	//maximum number of grenade in range
	[NonSerializedAttribute]public static int MAXGRENADES;
	
	//myGuns background control values
	[NonSerializedAttribute]public static int SIMULATOR_LIVEFIREBACKGROUND;
	
	//enable use of the parallax accuracy in range and simulator
	[NonSerializedAttribute]public static bool USEPARALLAXACCURACY;
	[NonSerializedAttribute]public static float PARALLAXCUTOFF;
	/// <summary>
	/// PARALLAXCUTOFF and MAXPARALLAX are independent floats starting at 0; nothing here keeps the
	/// cutoff below the maximum, and a value divided by a 0 maximum gives Infinity or NaN rather
	/// than an error.
	/// </summary>
	[NonSerializedAttribute]public static float MAXPARALLAX;
	
	//event data storage
	[NonSerializedAttribute]public static Weapon CURRENTLADDERWEAPON;
	/// <summary>
	/// CURRENTLADDERWEAPON, CURRENTACTIVEEVENT and CURRENTACTIVELADDER are assigned one by one and
	/// nothing in their types ties the event to its ladder, so changing the ladder without the
	/// event leaves a pair that does not match.
	/// </summary>
	[NonSerializedAttribute]public static LadderEvent CURRENTACTIVEEVENT;
	[NonSerializedAttribute]public static Ladder CURRENTACTIVELADDER;
	/// <summary>
	/// An int index starting at 0, which is also the first valid slot, so an unassigned index
	/// quietly selects the first event rather than failing; LASTACTIVELADDER and LASTACTIVETAB
	/// below default the same way.
	/// </summary>
	[NonSerializedAttribute]public static int CURRENTACTIVEEVENTINDEX;
	[NonSerializedAttribute]public static int LASTACTIVELADDER;
	[NonSerializedAttribute]public static int LASTACTIVETAB;

	//specific EZGUI display size constants, used to counteract resolution adjustments
	[NonSerializedAttribute]public static float EZGUI_WIDTH;
	/// <summary>
	/// EZGUI_ASPECT is stored rather than computed, so it goes stale if width or height changes
	/// without it; derived as width / height, 1024 / 768 gives about 1.333, while a height still at
	/// 0 gives Infinity, or NaN when both are 0, since float division does not throw.
	/// </summary>
	[NonSerializedAttribute]public static float EZGUI_HEIGHT;
	[NonSerializedAttribute]public static float EZGUI_ASPECT;
	
	//screen edge assessment
	[NonSerializedAttribute]public static float SCREEN_RIGHT;
	/// <summary>
	/// SCREEN_RIGHT and SCREEN_LEFT are separate floats, both 0 until set; with both at 0 the span
	/// between them is 0, so any position test against them sees a zero-width screen.
	/// </summary>
	[NonSerializedAttribute]public static float SCREEN_LEFT;
	
	//Aiming method
	[NonSerializedAttribute]public static int CONTROLSTYLE;
	
	//toggles for different features
	[NonSerializedAttribute]public static bool UNLOCK_NOTIFICATIONS;
	/// <summary>
	/// Each toggle is an independent static bool defaulting to false, so RIGHTHANDED, for example,
	/// reads false until assigned; PRO_MODE_SIMULATOR and PRO_MODE_RANGE are distinct, letting the
	/// setting differ between the two places.
	/// </summary>
	[NonSerializedAttribute]public static bool RIGHTHANDED;
	[NonSerializedAttribute]public static bool INVERTY;
	[NonSerializedAttribute]public static bool PRO_MODE_SIMULATOR;
	[NonSerializedAttribute]public static bool PRO_MODE_RANGE;
	[NonSerializedAttribute]public static bool SNIPESLIDE;
	[NonSerializedAttribute]public static bool TILTCONTROL;
	[NonSerializedAttribute]public static bool CHALLENGENOTIFICATIONS;
	/// <summary>
	/// USEREFLECTIONSHADERS, REFLECTIONSHADERSSUPPORTED and DEBUGREFLECTIONSHADERS are three
	/// separate bools; the preference is not forced false when support is false, so code enabling
	/// the shaders needs to test both.
	/// </summary>
	[NonSerializedAttribute]public static bool USEREFLECTIONSHADERS;
	[NonSerializedAttribute]public static bool REFLECTIONSHADERSSUPPORTED;
	[NonSerializedAttribute]public static bool DEBUGREFLECTIONSHADERS;

	//audio settings 
	[NonSerializedAttribute]public static bool AUDIO_DISABLE_SFX;
	/// <summary>
	/// The two audio disable flags are separate from the three volume floats above; a channel can
	/// be disabled while its volume is non-zero, or enabled with a volume of 0, and each reader
	/// decides which wins.
	/// </summary>
	[NonSerializedAttribute]public static bool AUDIO_DISABLE_MUSIC;
	
	//sensitivity values
	[NonSerializedAttribute]public static float ACCELEROMETER_SENSITIVITY;
	[NonSerializedAttribute]public static float JOYSTICK_SENSITIVITY;
	/// <summary>
	/// ACCELEROMETER_SENSITIVITY, JOYSTICK_SENSITIVITY and SNIPERROTMULT are floats starting at 0,
	/// so rotation scaled by any of them, such as 2.0 * 0, gives no movement until a value is
	/// assigned.
	/// </summary>
	[NonSerializedAttribute]public static float SNIPERROTMULT;
	
	//color of reticle
	[NonSerializedAttribute]public static Color RETICLECOLOUR;
	
	//ammo ash float
	[NonSerializedAttribute]public static float DEFAULTHIPMULTIPLIER;
	/// <summary>
	/// DEFAULTHIPMULTIPLIER and HIPMULTIPLIER are separate floats, and floats are copied by value,
	/// so setting HIPMULTIPLIER = DEFAULTHIPMULTIPLIER takes a snapshot; later changes to the
	/// default do not reach the current value until it is copied again.
	/// </summary>
	[NonSerializedAttribute]public static float HIPMULTIPLIER;
	
	//Challenge timer interval values
	[NonSerializedAttribute]public static TimeSpan DIFF_TIMER_UPDATE;
	/// <summary>
	/// Both TimeSpan fields start as TimeSpan.Zero, the struct's default; an interval of zero is
	/// reached by any elapsed time, so a timer tested against an unset interval fires on every
	/// check.
	/// </summary>
	[NonSerializedAttribute]public static TimeSpan REQUIRED_TIMER_UPDATE;
	
	//displayed user locale
	[NonSerializedAttribute]public static string USER_LOCALE;
	
	//staff names for charm
	[NonSerialized] public static string SHOPGIRLNAME;
	/// <summary>
	/// The name strings are null until assigned; concatenating or formatting a null name into text
	/// yields nothing for it rather than throwing, so an unset name shows as a gap, whereas calling
	/// a member such as Length or ToUpper on it throws NullReferenceException.
	/// </summary>
	[NonSerialized] public static string SHOPGIRLFIRSTNAME;
	[NonSerialized] public static string SHOPGIRLLASTNAME;
	[NonSerialized] public static string MECHANICNAME;
	
	//global darkness/click overlay control
	[NonSerialized] public static bool ENDUICOVER;
	/// <summary>
	/// ENDUICOVER and UICOVERON are separate bools, so a cover can be marked on and ending at the
	/// same time; each starts false until written.
	/// </summary>
	[NonSerialized] public static bool UICOVERON;
	
	//loading flag modifier boolean
	[NonSerialized] public static bool isLoading;
	
	//boolean for following control of popup animations
	[NonSerialized] public static bool popUpActive;
	
	//serialized app loading chain controller
	[NonSerialized] public static bool loginInitialisation;
	
	//general array of empty strings used throughout game to easily create new since placeholder objects
	[NonSerialized] public static string[] emptyStringArray;
	
	//incompatibility arraysstatic
	[NonSerialized]public static int[] weapon_AWSM_attachment_incompatibility;
	/// <summary>
	/// One int[] per weapon, each null until assigned. Arrays are reference objects, so if two
	/// weapons are given the same array instance, an edit through either field changes what both
	/// see; giving each weapon its own array keeps them apart.
	/// </summary>
	[NonSerialized]public static int[] weapon_MP5A3_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_TMP_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_M870_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_G36K_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_P90_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_DESERTEAGLE_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_G18_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_M9_attachment_incompatibility;
	
	[NonSerialized]public static int[] weapon_M1GARAND_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_M1928A1_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_M1911_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_M3_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_STENMKIIS_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_PPSH41_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_M1891_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_M1918A2_attachment_incompatibility;
	
	[NonSerialized]public static int[] weapon_Vintorez_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_Striker_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_G17_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_FAMASG2_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_MP7A1_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_PP19_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_AK47_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_Vector_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_460XVR_attachment_incompatibility;
	/// <summary>
	/// empty_incompatibility sits among the per-weapon arrays but is itself a plain int[] that
	/// stays null until assigned; a zero-length array and null differ, since a foreach over zero
	/// elements does nothing while a foreach over null throws NullReferenceException.
	/// </summary>
	[NonSerialized]public static int[] empty_incompatibility;
	[NonSerialized]public static int[] weapon_M1897_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_BrenMkII_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_Delisle_attachment_incompatibility;
	
	[NonSerialized]public static int[] weapon_STG44_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_MP40_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_FG42_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_MG42_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_KAR98K_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_P38_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_Luger_attachment_incompatibility;
	 
	[NonSerialized]public static int[] weapon_Saiga12_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_MP445_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_PP2000_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_AN94_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_SR2M_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_SVUAS_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_KSG_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_GalilAce_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_P556_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_FRF2_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_M249_attachment_incompatibility;
	
	[NonSerialized]public static int[] weapon_M4A1_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_CZSkorpion_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_SCARH_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_USP45_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_UMP45_attachment_incompatibility;
	[NonSerialized]public static int[] weapon_FiveSeven_attachment_incompatibility;
	
	/// <summary>
	/// A jagged array: each slot refers to an int[] and slots may differ in length. If slots are
	/// filled from the per-weapon fields above, slot and field are the same array, so writing
	/// WEAPONINATTACHMENTCOMPATIBILITY[3][0] also changes that weapon's field, but later assigning
	/// the field a new array leaves the slot on the old one.
	/// </summary>
	[NonSerialized]public static int[][] WEAPONINATTACHMENTCOMPATIBILITY;
	
	//default weapon loadout configurations
	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_AWSM;
	/// <summary>
	/// Default configurations, one field per weapon, each at its type's default until assigned;
	/// they are declared apart from the weapon fields below, so a weapon and its default
	/// configuration are connected only where code pairs them.
	/// </summary>
	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_MP5A3;
	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_TMP;
	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_G36K;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_P90;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_DESERTEAGLE;
	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_M870;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_G18;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_G17;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_M9;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_Striker;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_Vintorez;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_FAMASG2;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_MP7A1;
	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_AK47;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_M1911;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_M3;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_PPSH41;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_M1891;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_M1GARAND;
	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_M1918A2;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_M1897;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_M1928A1;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_BrenMkII;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_STENMKIIS;
   	
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_Delisle;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_KSG;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_GalilAce;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_P556;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_FRF2;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_M249;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_Vector;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_460XVR;
   			
	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_STG44;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_MP40;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_FG42;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_MG42;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_KAR98K;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_P38;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_Luger;
   			
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_Saiga12;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_MP445;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_PP2000;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_PP19;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_AN94;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_SR2M;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_SVUAS;
   	   	
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_M4A1;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_CZSkorpion;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_SCARH;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_USP45;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_UMP45;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_FiveSeven;
   	
   	/// <summary>
   	/// The variant configurations are separate fields from the base ones, so changing
   	/// defaultConfig_P90 has no effect on the P90 Gold, Plat or Reap configurations; each has to be
   	/// set on its own.
   	/// </summary>
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_DESERTEAGLE_Gold;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_P90_Plat;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_P90_Gold;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_P90_Reap;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_MP5A3_Plat;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_MP5A3_Gold;
   	[NonSerialized] public static StorageManager.WeaponConfig defaultConfig_AWSM_Flame;

	//define instance of ejectionProperty for default loadout customisation
	[NonSerialized]public static EjectionProperty ejectionProperty_AWSM;
	/// <summary>
	/// One ejection property per weapon, each at its type's default; this list is kept separately
	/// from the configuration and characteristics lists, so adding a weapon means adding its field
	/// to each list where it is needed.
	/// </summary>
	[NonSerialized]public static EjectionProperty ejectionProperty_MP5A3;
	[NonSerialized]public static EjectionProperty ejectionProperty_TMP;
	[NonSerialized]public static EjectionProperty ejectionProperty_G36K;
	[NonSerialized]public static EjectionProperty ejectionProperty_P90;
	[NonSerialized]public static EjectionProperty ejectionProperty_DESERTEAGLE;
	[NonSerialized]public static EjectionProperty ejectionProperty_M870;
	[NonSerialized]public static EjectionProperty ejectionProperty_G18;
	[NonSerialized]public static EjectionProperty ejectionProperty_M9;
	
	[NonSerialized]public static EjectionProperty ejectionProperty_Vintorez;
	[NonSerialized]public static EjectionProperty ejectionProperty_Striker;
	[NonSerialized]public static EjectionProperty ejectionProperty_FAMASG2;
	[NonSerialized]public static EjectionProperty ejectionProperty_M1928A1;
	[NonSerialized]public static EjectionProperty ejectionProperty_M1911;
	[NonSerialized]public static EjectionProperty ejectionProperty_M3;
	[NonSerialized]public static EjectionProperty ejectionProperty_STENMKIIS;
	[NonSerialized]public static EjectionProperty ejectionProperty_PPSH41;
	[NonSerialized]public static EjectionProperty ejectionProperty_M1891;
	[NonSerialized]public static EjectionProperty ejectionProperty_M1GARAND;
	[NonSerialized]public static EjectionProperty ejectionProperty_M1918A2;
	[NonSerialized]public static EjectionProperty ejectionProperty_M1897;
	[NonSerialized]public static EjectionProperty ejectionProperty_BrenMkII;
	[NonSerialized]public static EjectionProperty ejectionProperty_Delisle;
	[NonSerialized]public static EjectionProperty ejectionProperty_KSG;
	[NonSerialized]public static EjectionProperty ejectionProperty_GalilAce;
	[NonSerialized]public static EjectionProperty ejectionProperty_P556;
	[NonSerialized]public static EjectionProperty ejectionProperty_FRF2;
	[NonSerialized]public static EjectionProperty ejectionProperty_M249;
	
	[NonSerialized]public static EjectionProperty ejectionProperty_STG44;
	[NonSerialized]public static EjectionProperty ejectionProperty_MP40;
	[NonSerialized]public static EjectionProperty ejectionProperty_FG42;
	[NonSerialized]public static EjectionProperty ejectionProperty_MG42;
	[NonSerialized]public static EjectionProperty ejectionProperty_KAR98K;
	[NonSerialized]public static EjectionProperty ejectionProperty_P38;
	[NonSerialized]public static EjectionProperty ejectionProperty_Luger;
	
	[NonSerialized]public static EjectionProperty ejectionProperty_M4A1;
	[NonSerialized]public static EjectionProperty ejectionProperty_CZSkorpion;
	[NonSerialized]public static EjectionProperty ejectionProperty_SCARH;
	[NonSerialized]public static EjectionProperty ejectionProperty_USP45;
	[NonSerialized]public static EjectionProperty ejectionProperty_UMP45;
	[NonSerialized]public static EjectionProperty ejectionProperty_FiveSeven;
	[NonSerialized]public static EjectionProperty ejectionProperty_460XVR;
	[NonSerialized]public static EjectionProperty ejectionProperty_SR2M;
	
	//camouflage index arrays
	[NonSerialized]public static int[] camouflageIndex_ALL;
	/// <summary>
	/// camouflageIndex_ALL and the four weapon-specific arrays are independent int[] fields, null
	/// until assigned; a weapon-specific array does not fall back to the ALL array by itself, so
	/// any fallback has to be written by the reader.
	/// </summary>
	[NonSerialized]public static int[] camouflageIndex_AWSM;
	[NonSerialized]public static int[] camouflageIndex_MP5A3;
	[NonSerialized]public static int[] camouflageIndex_Delisle;
	[NonSerialized]public static int[] camouflageIndex_FRF2;
	
	//Ammunition container instances
	[NonSerialized]public static Ammunition ammunition_9x19;
	[NonSerialized]public static Ammunition ammunition_556x45;
	[NonSerialized]public static Ammunition ammunition_50Cal;
	[NonSerialized]public static Ammunition ammunition_57x28;
	[NonSerialized]public static Ammunition ammunition_12G_Red;
	[NonSerialized]public static Ammunition ammunition_338LM;
	[NonSerialized]public static Ammunition ammunition_30_06;
	[NonSerialized]public static Ammunition ammunition_45ACP;
	[NonSerialized]public static Ammunition ammunition_762x54;
	[NonSerialized]public static Ammunition ammunition_762x25;
	[NonSerialized]public static Ammunition ammunition_9x39;
	[NonSerialized]public static Ammunition ammunition_762x39;
	
	[NonSerialized]public static Ammunition ammunition_303British;
	[NonSerialized]public static Ammunition ammunition_792x33;
	[NonSerialized]public static Ammunition ammunition_792x57;
	[NonSerialized]public static Ammunition ammunition_545x39;
	
	//defined characteristics arrays for weapons
	[NonSerialized]public static WeaponCharacteristics characteristics_AWSM;
	/// <summary>
	/// Per-weapon characteristics start at their type's default; characteristics_Default at the end
	/// of the block is just another static field, so it serves as a fallback only where a reader
	/// explicitly substitutes it for a missing entry.
	/// </summary>
	[NonSerialized]public static WeaponCharacteristics characteristics_MP5A3;
	[NonSerialized]public static WeaponCharacteristics characteristics_TMP;
	[NonSerialized]public static WeaponCharacteristics characteristics_G36K;
	[NonSerialized]public static WeaponCharacteristics characteristics_DESERTEAGLE;
	[NonSerialized]public static WeaponCharacteristics characteristics_M870;
	[NonSerialized]public static WeaponCharacteristics characteristics_P90;
	[NonSerialized]public static WeaponCharacteristics characteristics_G17;
	[NonSerialized]public static WeaponCharacteristics characteristics_G18;
	[NonSerialized]public static WeaponCharacteristics characteristics_M9;
	
	[NonSerialized]public static WeaponCharacteristics characteristics_Vintorez;
	[NonSerialized]public static WeaponCharacteristics characteristics_Striker;
	[NonSerialized]public static WeaponCharacteristics characteristics_FAMASG2;
	[NonSerialized]public static WeaponCharacteristics characteristics_MP7A1;
	[NonSerialized]public static WeaponCharacteristics characteristics_AK47;
	[NonSerialized]public static WeaponCharacteristics characteristics_PP19;
	[NonSerialized]public static WeaponCharacteristics characteristics_M1GARAND;
	[NonSerialized]public static WeaponCharacteristics characteristics_M1928A1;
	
	[NonSerialized]public static WeaponCharacteristics characteristics_M1911;
	[NonSerialized]public static WeaponCharacteristics characteristics_M3;
	[NonSerialized]public static WeaponCharacteristics characteristics_STENMKIIS;
	[NonSerialized]public static WeaponCharacteristics characteristics_PPSH41;
	[NonSerialized]public static WeaponCharacteristics characteristics_M1891;
	[NonSerialized]public static WeaponCharacteristics characteristics_M1918A2;
	[NonSerialized]public static WeaponCharacteristics characteristics_M1897;
	[NonSerialized]public static WeaponCharacteristics characteristics_BrenMkII;
	[NonSerialized]public static WeaponCharacteristics characteristics_Delisle;
	[NonSerialized]public static WeaponCharacteristics characteristics_KSG;
	[NonSerialized]public static WeaponCharacteristics characteristics_GalilAce;
	[NonSerialized]public static WeaponCharacteristics characteristics_P556;
	[NonSerialized]public static WeaponCharacteristics characteristics_FRF2;
	[NonSerialized]public static WeaponCharacteristics characteristics_M249;
	[NonSerialized]public static WeaponCharacteristics characteristics_Vector;
	[NonSerialized]public static WeaponCharacteristics characteristics_460XVR;
	
	[NonSerialized]public static WeaponCharacteristics characteristics_STG44;
	[NonSerialized]public static WeaponCharacteristics characteristics_MP40;
	[NonSerialized]public static WeaponCharacteristics characteristics_FG42;
	[NonSerialized]public static WeaponCharacteristics characteristics_MG42;
	[NonSerialized]public static WeaponCharacteristics characteristics_KAR98K;
	[NonSerialized]public static WeaponCharacteristics characteristics_P38;
	[NonSerialized]public static WeaponCharacteristics characteristics_Luger;
	
	[NonSerialized]public static WeaponCharacteristics characteristics_Saiga12;
	[NonSerialized]public static WeaponCharacteristics characteristics_MP445;
	[NonSerialized]public static WeaponCharacteristics characteristics_PP2000;
	[NonSerialized]public static WeaponCharacteristics characteristics_AN94;
	[NonSerialized]public static WeaponCharacteristics characteristics_SR2M;
	[NonSerialized]public static WeaponCharacteristics characteristics_SVUAS;
	[NonSerialized]public static WeaponCharacteristics characteristics_M4A1;
	[NonSerialized]public static WeaponCharacteristics characteristics_CZSkorpion;
	[NonSerialized]public static WeaponCharacteristics characteristics_SCARH;
	[NonSerialized]public static WeaponCharacteristics characteristics_USP45;
	[NonSerialized]public static WeaponCharacteristics characteristics_UMP45;
	[NonSerialized]public static WeaponCharacteristics characteristics_FiveSeven;

	[NonSerialized]public static WeaponCharacteristics characteristics_Default;
	
	//Weapon array instances
	[NonSerialized]public static Weapon weapon_AWSM;
	/// <summary>
	/// Each weapon has its own static field and can also be reached through the weapon arrays
	/// further down; a field and an array slot are separate storage, so replacing weapon_MP5A3
	/// after the arrays are built leaves the arrays holding the earlier value.
	/// </summary>
	[NonSerialized]public static Weapon weapon_MP5A3;
	[NonSerialized]public static Weapon weapon_TMP;
	[NonSerialized]public static Weapon weapon_M870;
	[NonSerialized]public static Weapon weapon_G36K;
	[NonSerialized]public static Weapon weapon_P90;
	[NonSerialized]public static Weapon weapon_DESERTEAGLE;
	[NonSerialized]public static Weapon weapon_G18;
	[NonSerialized]public static Weapon weapon_M9;

	[NonSerialized]public static Weapon weapon_G17;
	[NonSerialized]public static Weapon weapon_Vintorez;
	[NonSerialized]public static Weapon weapon_Striker;
	[NonSerialized]public static Weapon weapon_FAMASG2;
	[NonSerialized]public static Weapon weapon_MP7A1;
	[NonSerialized]public static Weapon weapon_AK47;
	[NonSerialized]public static Weapon weapon_M1GARAND;
	[NonSerialized]public static Weapon weapon_M1911;
	[NonSerialized]public static Weapon weapon_M3;
	
	[NonSerialized]public static Weapon weapon_PPSH41;
	[NonSerialized]public static Weapon weapon_M1891;
	[NonSerialized]public static Weapon weapon_M1918A2;
	[NonSerialized]public static Weapon weapon_M1897;
	[NonSerialized]public static Weapon weapon_BrenMkII;
	[NonSerialized]public static Weapon weapon_M1928A1;
	[NonSerialized]public static Weapon weapon_STENMKIIS;
	[NonSerialized]public static Weapon weapon_Delisle;
	[NonSerialized]public static Weapon weapon_KSG;
	[NonSerialized]public static Weapon weapon_GalilAce;
	[NonSerialized]public static Weapon weapon_P556;
	[NonSerialized]public static Weapon weapon_FRF2;
	[NonSerialized]public static Weapon weapon_M249;
	[NonSerialized]public static Weapon weapon_Vector;
	[NonSerialized]public static Weapon weapon_460XVR;
	
	/// <summary>
	/// Variant weapons such as the Gold, Plat, Reap and Flame entries are separate fields from
	/// their base weapons, so nothing here ties a variant's data to its base; changing weapon_P90
	/// does not change weapon_P90_Gold.
	/// </summary>
	[NonSerialized] public static Weapon weapon_DESERTEAGLE_Gold;
	[NonSerialized] public static Weapon weapon_AWSM_Flame;
	[NonSerialized] public static Weapon weapon_P90_Plat;
	[NonSerialized] public static Weapon weapon_P90_Gold;
	[NonSerialized] public static Weapon weapon_P90_Reap;
	[NonSerialized] public static Weapon weapon_DESERTEAGLE_Plat;
	[NonSerialized] public static Weapon weapon_MP5A3_Plat;
	[NonSerialized] public static Weapon weapon_MP5A3_Gold;
	
	[NonSerialized]public static Weapon weapon_M1911SP;
	[NonSerialized]public static Weapon weapon_STG44;
	[NonSerialized]public static Weapon weapon_MP40;
	[NonSerialized]public static Weapon weapon_FG42;
	[NonSerialized]public static Weapon weapon_MG42;
	[NonSerialized]public static Weapon weapon_KAR98K;
	[NonSerialized]public static Weapon weapon_P38;
	[NonSerialized]public static Weapon weapon_Luger;
	
	[NonSerialized]public static Weapon weapon_Saiga12;
	[NonSerialized]public static Weapon weapon_MP445;
	[NonSerialized]public static Weapon weapon_PP2000;
	[NonSerialized]public static Weapon weapon_PP19;
	[NonSerialized]public static Weapon weapon_AN94;
	[NonSerialized]public static Weapon weapon_SR2M;
	[NonSerialized]public static Weapon weapon_SVUAS;
	
	[NonSerialized]public static Weapon weapon_M4A1;
	[NonSerialized]public static Weapon weapon_CZSkorpion;
	[NonSerialized]public static Weapon weapon_SCARH;
	[NonSerialized]public static Weapon weapon_USP45;
	[NonSerialized]public static Weapon weapon_UMP45;
	[NonSerialized]public static Weapon weapon_FiveSeven;
	
	//iOS available weapon list
	[NonSerialized]public static Weapon[] AVAILABLEWEAPONS;
	
	//weapon collection instances
	[NonSerialized]public static WeaponCollection weaponCollection_allied;
	/// <summary>
	/// Four faction collections, each at its type's default; WEAPONCOLLECTIONS below is a separate
	/// array, so its slots match these fields only if it is filled from them after they are set.
	/// </summary>
	[NonSerialized]public static WeaponCollection weaponCollection_axis;
	[NonSerialized]public static WeaponCollection weaponCollection_spetsnaz;
	[NonSerialized]public static WeaponCollection weaponCollection_swat;
	
	[NonSerialized]public static WeaponCollection[] WEAPONCOLLECTIONS;
	
	/// <summary>
	/// EXCLUSIVEWEAPONSIOS, EXCLUSIVEWEAPONSANDROID and RESTRICTEDWEAPONS share no storage, and a
	/// weapon may appear in more than one of them, so a membership test against one list says
	/// nothing about the others; FREEWEAPON is a single reference, null until set.
	/// </summary>
	[NonSerialized]public static Weapon[] EXCLUSIVEWEAPONSIOS;
	[NonSerialized]public static Weapon[] EXCLUSIVEWEAPONSANDROID;
	[NonSerialized]public static Weapon[] RESTRICTEDWEAPONS;
	[NonSerialized]public static Weapon FREEWEAPON;
	
	[NonSerialized]public static Weapon[] PACKWEAPONS;
	/// <summary>
	/// WEAPONS, WEAPONS_STANDARD and the four faction arrays are independent arrays that can hold
	/// the same weapons; replacing or clearing a slot in WEAPONS does not touch that weapon's slot
	/// in WEAPONS_ALLIED, so edits meant to apply everywhere have to be made in each array.
	/// </summary>
	[NonSerialized]public static Weapon[] WEAPONS;
	[NonSerialized]public static Weapon[] WEAPONS_STANDARD;
	[NonSerialized]public static Weapon[] WEAPONS_ALLIED;
	[NonSerialized]public static Weapon[] WEAPONS_AXIS;
	[NonSerialized]public static Weapon[] WEAPONS_SPETSNAZ;
	[NonSerialized]public static Weapon[] WEAPONS_SWAT;
	
	//current dealer home screen items
	[NonSerialized]public static StoreItem[] SALEITEMS;
	
	//Additional material info array
	[NonSerialized]public static AdditionalMaterialInfo additionalInfo_Vintorez;
	[NonSerialized]public static AdditionalMaterialInfo additionalInfo_MG42;
	[NonSerialized]public static AdditionalMaterialInfo additionalInfo_PP19;
	[NonSerialized]public static AdditionalMaterialInfo additionalInfo_FRF2;
	[NonSerialized]public static AdditionalMaterialInfo additionalInfo_P556;
	[NonSerialized]public static AdditionalMaterialInfo additionalInfo_M249;
	/// <summary>
	/// ADDITIONALMATERIALINFO holds the six additionalInfo fields above only if filled from them;
	/// since those exist for just a few weapons, a lookup by weapon has to handle a weapon with no
	/// entry.
	/// </summary>
	[NonSerialized]public static AdditionalMaterialInfo[] ADDITIONALMATERIALINFO;
	
	//only "none" value, separated because its needed for algorithms
	[NonSerialized]public static Attachment attachment_None;
	
	//native mags
	[NonSerialized]public static Attachment attachment_Native;
	/// <summary>
	/// Magazine attachments are declared one field each; NATIVEMAGAZINES and its typed variants
	/// further down are separate arrays, so a magazine defined here appears in a grouping only once
	/// it is placed there.
	/// </summary>
	[NonSerialized]public static Attachment attachment_Drum556;
	[NonSerialized]public static Attachment attachment_SMGDrum;
	[NonSerialized]public static Attachment attachment_PistolDrum;
	[NonSerialized]public static Attachment attachment_Extended9mm;
	[NonSerialized]public static Attachment attachment_Pistol50Drum;
	[NonSerialized]public static Attachment attachment_SMG50Drum;
	[NonSerialized]public static Attachment attachment_Quad100;
	[NonSerialized]public static Attachment attachment_Quad60;
	[NonSerialized]public static Attachment attachment_XMag;
	[NonSerialized]public static Attachment attachment_XMagCompact;
	[NonSerialized]public static Attachment attachment_NativeMag1;
	[NonSerialized]public static Attachment attachment_NativeMag2;
	[NonSerialized]public static Attachment attachment_NativeMag4;
	[NonSerialized]public static Attachment attachment_NativeMag6;
	[NonSerialized]public static Attachment attachment_NativeMag8;
	[NonSerialized]public static Attachment attachment_NativeMag10;
	[NonSerialized]public static Attachment attachment_NativeMag14;
	
	//stocks
	[NonSerialized]public static Attachment attachment_AdvancedFolding;
	[NonSerialized]public static Attachment attachment_PistolStock;
	[NonSerialized]public static Attachment attachment_ARStock;
	[NonSerialized]public static Attachment attachment_BRStock;
	[NonSerialized]public static Attachment attachment_SL8Stock;
	[NonSerialized]public static Attachment attachment_M870StockMount;
	[NonSerialized]public static Attachment attachment_PRO_SOCOM_Stock;
	[NonSerialized]public static Attachment attachment_PRO_Hammer_Stock;
	[NonSerialized]public static Attachment attachment_PRO_Skeleton_Stock;
	[NonSerialized]public static Attachment attachment_StenStockMount;
	
	//barrel extensions
	[NonSerialized]public static Attachment attachment_BarrelExtension1;
	[NonSerialized]public static Attachment attachment_BarrelExtension2;
	[NonSerialized]public static Attachment attachment_BarrelExtension3;
	
	//suppressors
	[NonSerialized]public static Attachment attachment_SMGSuppressor;
	[NonSerialized]public static Attachment attachment_ARSuppressor;
	[NonSerialized]public static Attachment attachment_OspreySuppressor;
	[NonSerialized]public static Attachment attachment_SOCOMSuppressor;
	
	//sights
	[NonSerialized]public static Sight attachment_FlipUpSights;
	/// <summary>
	/// Sights use the Sight type while ACTIVESCOPE and SECONDARYSCOPE are typed Attachment, so
	/// whether a Sight fits those slots depends on how Sight relates to Attachment; PSO1,
	/// SidewinderRDS and ScromeJ8 further down are Sight-typed too, though declared among the
	/// ancillary attachments.
	/// </summary>
	[NonSerialized]public static Sight attachment_RifleSights;
	[NonSerialized]public static Sight attachment_MP7_Sights;
	[NonSerialized]public static Sight attachment_CarryHandle;
	[NonSerialized]public static Sight attachment_Holographic;
	[NonSerialized]public static Sight attachment_AimReflex;
	[NonSerialized]public static Sight attachment_RailwayRDS;
	[NonSerialized]public static Sight attachment_ViperRDS;
	[NonSerialized]public static Sight attachment_Magnifier325x;
	[NonSerialized]public static Sight attachment_HoloCompact;
	[NonSerialized]public static Sight attachment_RedCompact;
	[NonSerialized]public static Sight attachment_MiniRDS;
	[NonSerialized]public static Sight attachment_RDS3x;
	[NonSerialized]public static Sight attachment_RDS15x;
	[NonSerialized]public static Sight attachment_2xHuntingRDS;
	[NonSerialized]public static Sight attachment_5xTactical;
	[NonSerialized]public static Sight attachment_ACOG;
	[NonSerialized]public static Sight attachment_C79;
	[NonSerialized]public static Sight attachment_CompactVariable;
	[NonSerialized]public static Sight attachment_4xSpecter;
	[NonSerialized]public static Sight attachment_AimRangefinder;
	[NonSerialized]public static Sight attachment_TacticalRedDotSight;
	[NonSerialized]public static Sight attachment_NXS_RifleScope;
	[NonSerialized]public static Sight attachment_PST_RifleScope;
	[NonSerialized]public static Sight attachment_UTGScope;
	[NonSerialized]public static Sight attachment_DigiSight;
	[NonSerialized]public static Sight attachment_PST4x;
	
	//ancillary attachments
	[NonSerialized]public static Attachment attachment_Bayonet;
	/// <summary>
	/// Ancillary attachments come in several variants of one kind, such as the different
	/// flashlights and bipods, each its own field, so code looking for any flashlight or any bipod
	/// has to test each variant rather than one field.
	/// </summary>
	[NonSerialized]public static Attachment attachment_Laser;
	[NonSerialized]public static Attachment attachment_M203;
	[NonSerialized]public static Attachment attachment_Flashlight;
	[NonSerialized]public static Attachment attachment_FlashlightGrip;
	[NonSerialized]public static Attachment attachment_FlashlightPistol;
	[NonSerialized]public static Attachment attachment_TacticalFlashlight;
	[NonSerialized]public static Attachment attachment_FoldingGrip;
	[NonSerialized]public static Attachment attachment_AFG;
	[NonSerialized]public static Attachment attachment_Bipod;
	[NonSerialized]public static Attachment attachment_BipodForegrip;
	[NonSerialized]public static Attachment attachment_TacticalBipod;
	[NonSerialized]public static Attachment attachment_HeavyBipod;
	[NonSerialized]public static Attachment attachment_ShotgunFlashlight;
	[NonSerialized]public static Sight attachment_PSO1;
	[NonSerialized]public static Sight attachment_SidewinderRDS;
	[NonSerialized]public static Sight attachment_ScromeJ8;
	
	//attachment groupings
	[NonSerialized]public static Attachment[] NATIVEMAGAZINES;
	/// <summary>
	/// NATIVEMAGAZINES, its 556, 9X19 and SLUG variants, and BARRELEXTENSIONS are independent
	/// arrays that may share entries; they start null, so a foreach over any of them before
	/// assignment throws NullReferenceException.
	/// </summary>
	[NonSerialized]public static Attachment[] NATIVEMAGAZINES556;
	[NonSerialized]public static Attachment[] NATIVEMAGAZINES9X19;
	[NonSerialized]public static Attachment[] NATIVEMAGAZINESSLUG;
	[NonSerialized]public static Attachment[] BARRELEXTENSIONS;
	
	//full attachment array
	[NonSerialized]public static Attachment[] ATTACHMENTS;
	
	//available attachment array
	[NonSerialized]public static Attachment[] AVAILABLEATTACHMENTS;
	
	//upgrades to attachment mapping for "tree" layout
	[NonSerialized]public static Attachment[] SIMPLEUPGRADE_SCOPEPATH;
	/// <summary>
	/// ATTACHMENTS, AVAILABLEATTACHMENTS and the three SIMPLEUPGRADE path arrays are distinct;
	/// AVAILABLEATTACHMENTS is not computed from ATTACHMENTS by the declaration, so a new
	/// attachment has to be added to each array that should list it.
	/// </summary>
	[NonSerialized]public static Attachment[] SIMPLEUPGRADE_STABPATH;
	[NonSerialized]public static Attachment[] SIMPLEUPGRADE_ESSENTIALPATH;
	
	//defined UpgradeAttachment array instances
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_None;
	/// <summary>
	/// upgradeAttachment_None is a member like the others rather than a null, so code treating the
	/// no-upgrade case specially has to compare against that field, and a null slot and the None
	/// attachment are two different states.
	/// </summary>
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_RailLong;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_RailShort;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_RailMicro;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_MP5Mount;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_MP5Trimount;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_TacticalQuad;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_PistolMount;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_SideHalf;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_TriGrooved;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_SideGarand;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_SideSmooth;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_HighMount_Long;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_HighMount_Short;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_TacticalForegrip;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_FreePistolMount;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_ShotgunFlashlightMount;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_WARSAW_PSO1;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_WARSAW_SidewinderRDS;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_WARSAW_ScromeJ8;
	[NonSerialized] public static UpgradeAttachment upgradeAttachment_AKForegrip;
	
	//UpgradeAttachment grouping accessors
	[NonSerialized] public static UpgradeAttachment[] UPGRADEATTACHMENTS;
	/// <summary>
	/// UPGRADEATTACHMENTS and WARSAWATTACHMENTS each have an AVAILABLE counterpart; each pair is
	/// two separate arrays, so the available subset can differ from the full list and goes stale if
	/// the full list changes without it being rebuilt.
	/// </summary>
	[NonSerialized] public static UpgradeAttachment[] AVAILABLEUPGRADEATTACHMENTS;
	[NonSerialized] public static UpgradeAttachment[] WARSAWATTACHMENTS;
	[NonSerialized] public static UpgradeAttachment[] AVAILABLEWARSAWATTACHMENTS;
	
	//AttributeUpgrade Instances
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_ReloadSpeed1;
	/// <summary>
	/// Attribute upgrades come in numbered tiers: five each for reload, action and sighting speed,
	/// accuracy and mastery, three for hold breath and two for side mounts. Each tier is its own
	/// field, so one tier being set says nothing about the tiers around it.
	/// </summary>
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_ReloadSpeed2;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_ReloadSpeed3;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_ReloadSpeed4;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_ReloadSpeed5;
	
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_ActionSpeed1;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_ActionSpeed2;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_ActionSpeed3;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_ActionSpeed4;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_ActionSpeed5;
	
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_SightSpeed1;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_SightSpeed2;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_SightSpeed3;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_SightSpeed4;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_SightSpeed5;
	
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_Accuracy1;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_Accuracy2;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_Accuracy3;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_Accuracy4;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_Accuracy5;
	
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_Mastery1;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_Mastery2;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_Mastery3;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_Mastery4;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_Mastery5;
	
	/// <summary>
	/// Armor-piercing combined with explosive or incendiary are distinct fields, so a test for
	/// attributeUpgrade_ArmorPiercing alone does not match the _Exp or _Inc members unless it
	/// compares against those too.
	/// </summary>
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_StandardAmmo;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_Overpressure;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_FullMetalJacket;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_HollowPoint;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_Incendiary;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_Explosive;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_ArmorPiercing;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_ArmorPiercing_Exp;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_ArmorPiercing_Inc;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_Zombie;
	
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_ExtCapacity1;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_ExtCapacity2;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_AutoLicence;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_HeavyBarrel;
	
	/// <summary>
	/// attributeUpgrade_SideScopeMount here and the SideMount1 and SideMount2 tiers further down
	/// are three different fields, so code handling side mounts needs to know which one it was
	/// given.
	/// </summary>
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_SideScopeMount;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_ForegripMount;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_TopMount;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_BarrelMount; 
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_StockMount; 
	
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_HoldBreath1;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_HoldBreath2;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_HoldBreath3;
	
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_SideMount1;
	[NonSerialized]public static AttributeUpgrade attributeUpgrade_SideMount2;
	
	//group containing all defined attribute upgrades
	[NonSerialized]public static AttributeUpgrade[] ATTRIBUTEUPGRADES;
	
	//attribute upgrade grouping
	[NonSerialized]public static AttributeUpgrade[] upgradeGroup_Ammunition;
	/// <summary>
	/// Fourteen upgrade groups, each an AttributeUpgrade[] null until assigned, alongside
	/// ATTRIBUTEUPGRADES as one more array; an upgrade can sit in ATTRIBUTEUPGRADES and in one or
	/// more groups at once, and removing it from one array leaves it in the others.
	/// </summary>
	[NonSerialized]public static AttributeUpgrade[] upgradeGroup_ReloadSpeed;
	[NonSerialized]public static AttributeUpgrade[] upgradeGroup_ActionSpeed;
	[NonSerialized]public static AttributeUpgrade[] upgradeGroup_SightSpeed;
	[NonSerialized]public static AttributeUpgrade[] upgradeGroup_HoldBreath;
	[NonSerialized]public static AttributeUpgrade[] upgradeGroup_FireRate;
	[NonSerialized]public static AttributeUpgrade[] upgradeGroup_Stock;
	[NonSerialized]public static AttributeUpgrade[] upgradeGroup_Magazine;
	[NonSerialized]public static AttributeUpgrade[] upgradeGroup_Barrel;
	[NonSerialized]public static AttributeUpgrade[] upgradeGroup_Scope;
	[NonSerialized]public static AttributeUpgrade[] upgradeGroup_Foregrip;
	[NonSerialized]public static AttributeUpgrade[] upgradeGroup_Sides;
	[NonSerialized]public static AttributeUpgrade[] upgradeGroup_Accuracy;
	[NonSerialized]public static AttributeUpgrade[] upgradeGroup_Mastery;
	
	//defined upgrade bundles
	[NonSerialized]public static UpgradeBundle upgradeBundle_Ammuntion;
	/// <summary>
	/// Each group above has a bundle field with a matching name here, fourteen in all, gathered
	/// again in UPGRADEBUNDLES; a bundle and its group are separate fields, so assigning one does
	/// not fill the other.
	/// </summary>
	[NonSerialized]public static UpgradeBundle upgradeBundle_ReloadSpeed;
	[NonSerialized]public static UpgradeBundle upgradeBundle_ActionSpeed;
	[NonSerialized]public static UpgradeBundle upgradeBundle_SightSpeed;
	[NonSerialized]public static UpgradeBundle upgradeBundle_Accuracy;
	[NonSerialized]public static UpgradeBundle upgradeBundle_HoldBreath;
	[NonSerialized]public static UpgradeBundle upgradeBundle_FireRate;
	[NonSerialized]public static UpgradeBundle upgradeBundle_Stock;
	[NonSerialized]public static UpgradeBundle upgradeBundle_Magazine;
	[NonSerialized]public static UpgradeBundle upgradeBundle_Barrel;
	[NonSerialized]public static UpgradeBundle upgradeBundle_Scope;
	[NonSerialized]public static UpgradeBundle upgradeBundle_Foregrip;
	[NonSerialized]public static UpgradeBundle upgradeBundle_Sides;
	[NonSerialized]public static UpgradeBundle upgradeBundle_Mastery;
	
	//group of all bundles
	[NonSerialized]public static UpgradeBundle[] UPGRADEBUNDLES;
	
	//ownership groups defining available upgrades for weapons
	[NonSerialized]public static int[] upgradeOwnership_None;
	/// <summary>
	/// One int[] per weapon plus upgradeOwnership_None, all null until assigned; int[] is a
	/// reference type, so giving two weapons the same array makes their upgrade lists one list, and
	/// an edit through either weapon shows in both.
	/// </summary>
	[NonSerialized]public static int[] upgradeOwnership_AWSM;
	[NonSerialized]public static int[] upgradeOwnership_MP5A3;
	[NonSerialized]public static int[] upgradeOwnership_TMP;
	[NonSerialized]public static int[] upgradeOwnership_M870;
	[NonSerialized]public static int[] upgradeOwnership_G36K;
	[NonSerialized]public static int[] upgradeOwnership_P90;
	[NonSerialized]public static int[] upgradeOwnership_DESERTEAGLE;
	[NonSerialized]public static int[] upgradeOwnership_G18;
	[NonSerialized]public static int[] upgradeOwnership_M9;
	
	[NonSerialized]public static int[] upgradeOwnership_M1GARAND;
	[NonSerialized]public static int[] upgradeOwnership_M1928A1;
	[NonSerialized]public static int[] upgradeOwnership_M1911;
	[NonSerialized]public static int[] upgradeOwnership_M3;
	[NonSerialized]public static int[] upgradeOwnership_STENMKIIS;
	[NonSerialized]public static int[] upgradeOwnership_PPSH41;
	[NonSerialized]public static int[] upgradeOwnership_M1891;
		
	[NonSerialized]public static int[] upgradeOwnership_Delisle; 
	[NonSerialized]public static int[] upgradeOwnership_Vintorez;
	[NonSerialized]public static int[] upgradeOwnership_Striker;
	[NonSerialized]public static int[] upgradeOwnership_G17;
	[NonSerialized]public static int[] upgradeOwnership_FAMASG2;
	[NonSerialized]public static int[] upgradeOwnership_AK47;
	[NonSerialized]public static int[] upgradeOwnership_MP7A1;
	[NonSerialized]public static int[] upgradeOwnership_PP19;
	[NonSerialized]public static int[] upgradeOwnership_Vector;
	[NonSerialized]public static int[] upgradeOwnership_460XVR;
	[NonSerialized]public static int[] upgradeOwnership_PP2000;
	[NonSerialized]public static int[] upgradeOwnership_M1918A2;
	[NonSerialized]public static int[] upgradeOwnership_M1897;
	[NonSerialized]public static int[] upgradeOwnership_BrenMkII;
	[NonSerialized]public static int[] upgradeOwnership_M1911SP;	
	[NonSerialized]public static int[] upgradeOwnership_STG44;
	[NonSerialized]public static int[] upgradeOwnership_MP40;
	[NonSerialized]public static int[] upgradeOwnership_FG42;
	[NonSerialized]public static int[] upgradeOwnership_MG42;
	[NonSerialized]public static int[] upgradeOwnership_KAR98K;
	[NonSerialized]public static int[] upgradeOwnership_P38;
	[NonSerialized]public static int[] upgradeOwnership_Luger;
	[NonSerialized]public static int[] upgradeOwnership_Saiga12;
	[NonSerialized]public static int[] upgradeOwnership_MP445;
	[NonSerialized]public static int[] upgradeOwnership_AN94;
	[NonSerialized]public static int[] upgradeOwnership_SR2M;
	[NonSerialized]public static int[] upgradeOwnership_SVUAS;
	[NonSerialized]public static int[] upgradeOwnership_KSG;
	[NonSerialized]public static int[] upgradeOwnership_GalilAce;
	[NonSerialized]public static int[] upgradeOwnership_P556;
	[NonSerialized]public static int[] upgradeOwnership_FRF2;
	[NonSerialized]public static int[] upgradeOwnership_M249;
	[NonSerialized]public static int[] upgradeOwnership_M4A1;
	[NonSerialized]public static int[] upgradeOwnership_CZSkorpion;
	[NonSerialized]public static int[] upgradeOwnership_SCARH;
	[NonSerialized]public static int[] upgradeOwnership_USP45;
	[NonSerialized]public static int[] upgradeOwnership_UMP45;
	[NonSerialized]public static int[] upgradeOwnership_FiveSeven;
	
	/// <summary>
	/// Jagged like WEAPONINATTACHMENTCOMPATIBILITY: each slot refers to one ownership array and
	/// slot lengths can differ, so a weapon's entry must be indexed within its own length, e.g. an
	/// entry of length 4 accepts indices 0 to 3.
	/// </summary>
	[NonSerializedAttribute]public static int[][] ATTRIBUTEUPGRADEOWNERSHIP; //is not serialized as save data can be read with the dll still
	
	/// <summary>
	/// A string[] created with new string[n] has every element null until written, so each shader
	/// name slot has to be filled before it is read.
	/// </summary>
	[NonSerialized]public static string[] WeaponShader;
	
	/// <summary>
	/// Fourteen Camouflage fields, this None pattern plus thirteen others, gathered separately in
	/// CAMOUFLAGES below; the array does not follow later reassignment of these fields.
	/// </summary>
	[NonSerialized]public static Camouflage camo_None_0;
	[NonSerialized]public static Camouflage camo_Arctic_1;
	[NonSerialized]public static Camouflage camo_Forest_1;
	[NonSerialized]public static Camouflage camo_Woodland_1;
	[NonSerialized]public static Camouflage camo_Jungle_1;
	[NonSerialized]public static Camouflage camo_Desert_1;
	[NonSerialized]public static Camouflage camo_Desert_2;
	[NonSerialized]public static Camouflage camo_Desert_3;
	[NonSerialized]public static Camouflage camo_Marsh_1;
	[NonSerialized]public static Camouflage camo_Dig_Arctic_1;
	[NonSerialized]public static Camouflage camo_Dig_Urban_1;
	[NonSerialized]public static Camouflage camo_Dig_Marsh_1;
	[NonSerialized]public static Camouflage camo_Dig_Woodland_1;
	[NonSerialized]public static Camouflage camo_Dig_RedTiger_1;
	[NonSerialized]public static Camouflage[] CAMOUFLAGES;
	
	//ownership list for camouflages

	[NonSerialized]public static int[] Arctic_1_Ownership;
	/// <summary>
	/// Thirteen ownership arrays, one for each pattern field except camo_None_0, so a loop that
	/// includes the None pattern finds no ownership array for it and has to handle that case.
	/// </summary>
	[NonSerialized]public static int[] Forest_1_Ownership;
	[NonSerialized]public static int[] Woodland_1_Ownership;
	[NonSerialized]public static int[] Jungle_1_Ownership;
	[NonSerialized]public static int[] Desert_1_Ownership;
	[NonSerialized]public static int[] Desert_2_Ownership;
	[NonSerialized]public static int[] Desert_3_Ownership;
	[NonSerialized]public static int[] Marsh_1_Ownership;
	[NonSerialized]public static int[] Dig_Arctic_1_Ownership;
	[NonSerialized]public static int[] Dig_Urban_1_Ownership;
	[NonSerialized]public static int[] Dig_Marsh_1_Ownership;
	[NonSerialized]public static int[] Dig_Woodland_1_Ownership;
	[NonSerialized]public static int[] Dig_RedTiger_1_Ownership;
	//container store item instances
	[NonSerialized]public static StoreItem storeItem_Arctic_1;
	/// <summary>
	/// Thirteen store items, again one per pattern and none for camo_None_0, collected in
	/// STOREITEMS; a pattern's ownership array and store item are linked only by the shared part of
	/// their names, so adding a pattern means updating all three lists.
	/// </summary>
	[NonSerialized]public static StoreItem storeItem_Forest_1;
	[NonSerialized]public static StoreItem storeItem_Woodland_1;
	[NonSerialized]public static StoreItem storeItem_Jungle_1;
	[NonSerialized]public static StoreItem storeItem_Desert_1;
	[NonSerialized]public static StoreItem storeItem_Desert_2;
	[NonSerialized]public static StoreItem storeItem_Desert_3;
	[NonSerialized]public static StoreItem storeItem_Marsh_1;
	[NonSerialized]public static StoreItem storeItem_Dig_Arctic_1;
	[NonSerialized]public static StoreItem storeItem_Dig_Urban_1;
	[NonSerialized]public static StoreItem storeItem_Dig_Marsh_1;
	[NonSerialized]public static StoreItem storeItem_Dig_Woodland_1;
	[NonSerialized]public static StoreItem storeItem_Dig_RedTiger_1;
	[NonSerialized]public static StoreItem[] STOREITEMS;
	  
	//camouflage settings instances
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_AWSM;
	/// <summary>
	/// Per-weapon camouflage settings, each at its type's default until assigned; the declarations
	/// do not index them by weapon, so pairing a weapon with its setting relies on the array or
	/// table built from them.
	/// </summary>
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_MP5A3;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_TMP;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_G36K;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_P90;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_DESERTEAGLE;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_G18;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_M9;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_M870;
	
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_G17;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_FAMASG2;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_Vintorez;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_Striker;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_AK47;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_MP7A1;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_PP19;
	
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_M1GARAND;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_M1928A1;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_M1911;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_M3;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_STENMKIIS;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_PPSH41;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_M1891;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_M11918A2;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_M1897;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_BrenMkII;

	[NonSerializedAttribute]public static CamouflageSetting camoSettings_Delisle;
	
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_Vector;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_460XVR;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_PP2000;
	
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_STG44;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_MP40;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_FG42;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_MG42;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_KAR98K;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_P38;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_Luger;
	
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_Saiga12;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_MP445;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_AN94;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_SR2M;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_SVUAS;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_KSG;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_GalilAce;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_P556;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_FRF2;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_M249;
	
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_M4A1;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_CZSkorpion;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_SCARH;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_USP45;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_UMP45;
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_FiveSeven;
	
	/// <summary>
	/// camoSettings_none is an ordinary field like the rest; camouflagesettingsTable below is a
	/// Hashtable, whose indexer returns null for a key it does not hold instead of throwing, so a
	/// reader that wants this setting as a fallback must substitute it itself.
	/// </summary>
	[NonSerializedAttribute]public static CamouflageSetting camoSettings_none;
	
	//camouflage settings collection instances
	[NonSerialized]public static CamouflageSetting[] CAMOUFLAGESETTINGS;
	
	//IOS camera texture lookup
	[NonSerialized]public static Hashtable camouflagesettingsTable;
	
	//transaction item bundles
	[NonSerializedAttribute]public static TransactionItem transactionItem_basicPack;
	/// <summary>
	/// itemNotification_freePack0 is a StoreItem[] while freePack1 to freePack3 are FreePack
	/// fields, so the first pack is handled through a different type from the other three and
	/// cannot be stored in their fields.
	/// </summary>
	[NonSerializedAttribute]public static StoreItem[] itemNotification_freePack0;
	
	[NonSerializedAttribute]public static FreePack freePack1;
	[NonSerializedAttribute]public static FreePack freePack2;
	[NonSerializedAttribute]public static FreePack freePack3;
	
	/// <summary>
	/// Purchasable items per weapon, grouped in blocks that each end in a collection item;
	/// transactionItems at the end of the list is a separate array, so a new item joins any loop
	/// over it only once added there.
	/// </summary>
	[NonSerializedAttribute]public static TransactionItem transactionItem_P556;
	[NonSerializedAttribute]public static TransactionItem transactionItem_GalilAce;
	[NonSerializedAttribute]public static TransactionItem transactionItem_KSG;
	[NonSerializedAttribute]public static TransactionItem transactionItem_FRF2;
	[NonSerializedAttribute]public static TransactionItem transactionItem_M249;
	
	[NonSerializedAttribute]public static TransactionItem transactionItem_m1Garand;
	[NonSerializedAttribute]public static TransactionItem transactionItem_m1928A1;
	[NonSerializedAttribute]public static TransactionItem transactionItem_stenmkiis;
	[NonSerializedAttribute]public static TransactionItem transactionItem_m1911;
	[NonSerializedAttribute]public static TransactionItem transactionItem_m1918A2;
	[NonSerializedAttribute]public static TransactionItem transactionItem_ppsh41;
	[NonSerializedAttribute]public static TransactionItem transactionItem_m1897;
	[NonSerializedAttribute]public static TransactionItem transactionItem_alliedCollection1;
	
	[NonSerializedAttribute]public static TransactionItem transactionItem_STG44;
	[NonSerializedAttribute]public static TransactionItem transactionItem_MP40;
	[NonSerializedAttribute]public static TransactionItem transactionItem_FG42;
	[NonSerializedAttribute]public static TransactionItem transactionItem_MG42;
	[NonSerializedAttribute]public static TransactionItem transactionItem_KAR98K;
	[NonSerializedAttribute]public static TransactionItem transactionItem_P38;
	[NonSerializedAttribute]public static TransactionItem transactionItem_Luger;
	[NonSerializedAttribute]public static TransactionItem transactionItem_axisCollection1;
	
	[NonSerializedAttribute]public static TransactionItem transactionItem_Saiga12;
	[NonSerializedAttribute]public static TransactionItem transactionItem_MP445;
	[NonSerializedAttribute]public static TransactionItem transactionItem_PP2000;
	[NonSerializedAttribute]public static TransactionItem transactionItem_PP19;
	[NonSerializedAttribute]public static TransactionItem transactionItem_AN94;
	[NonSerializedAttribute]public static TransactionItem transactionItem_SR2M;
	[NonSerializedAttribute]public static TransactionItem transactionItem_SVUAS;
	[NonSerializedAttribute]public static TransactionItem transactionItem_spetsnazCollection1;
	
	[NonSerializedAttribute]public static TransactionItem transactionItem_M4A1;
	[NonSerializedAttribute]public static TransactionItem transactionItem_CZSkorpion;
	[NonSerializedAttribute]public static TransactionItem transactionItem_SCARH;
	[NonSerializedAttribute]public static TransactionItem transactionItem_USP45;
	[NonSerializedAttribute]public static TransactionItem transactionItem_UMP45;
	[NonSerializedAttribute]public static TransactionItem transactionItem_FiveSeven;
	[NonSerializedAttribute]public static TransactionItem transactionItem_swatCollection1;
	
	//consolidated array of all transaction items
	[NonSerializedAttribute]public static TransactionItem[] transactionItems;
	
	//menu interface and storage manager instances, though these are initialised elsewhere they are accessed through control here to avoid redundant component requests
	public StorageManager storageManager;
	/// <summary>
	/// storageManager and menuInterface are instance fields, unlike nearly everything above, so
	/// they belong to one GlobalControl component and are reached through that instance, such as
	/// via SELFREFERENCE, not through the class name; on an instance where they are unset they read
	/// null.
	/// </summary>
	public MenuInterface menuInterface;

	/// <summary>
	/// productList and transactionTable are non-generic Hashtables: keys and values are object, so
	/// values need a cast on read, and reading a key never added returns null rather than throwing;
	/// Add with an existing key throws ArgumentException, whereas assigning through the indexer
	/// replaces the value.
	/// </summary>
	[NonSerializedAttribute]public static Hashtable productList;
	[NonSerializedAttribute]public static Hashtable transactionTable;
	/// <summary>
	/// challengeMapBack and returnMapViewReplay start false and keep their value across scene
	/// loads, so a flag set on one visit is still set on the next unless cleared.
	/// </summary>
	[NonSerializedAttribute]public static bool challengeMapBack;
	[NonSerializedAttribute]public static bool returnMapViewReplay;
	[NonSerializedAttribute]public static int magnificationLevel;
	/// <summary>
	/// swayTracker and amplifyMultiplier are floats starting at 0, so anything multiplied by
	/// amplifyMultiplier is 0 until it is set; magnificationLevel above likewise starts at 0, as an
	/// int.
	/// </summary>
	[NonSerializedAttribute]public static float swayTracker;
	[NonSerializedAttribute]public static float amplifyMultiplier;

	//weapon upgrade progression values
	[NonSerializedAttribute]public static float MAXDAMAGE;
	/// <summary>
	/// The MAX values start at 0, so a stat scaled against its maximum, such as 40 / MAXDAMAGE,
	/// gives Infinity while MAXDAMAGE is 0, and 0 / 0 gives NaN; neither throws, and every
	/// comparison with NaN is false.
	/// </summary>
	[NonSerializedAttribute]public static float MAXSTABILITY;
	[NonSerializedAttribute]public static float MAXACCURACY;
	[NonSerializedAttribute]public static float MAXCAPACITY;
	[NonSerializedAttribute]public static float MAXOPERATIONSPEED;
	[NonSerializedAttribute]public static float MAXDAMAGEPERSECOND;
	/// <summary>
	/// The progression tables are float[] fields, null until assigned and independent of one
	/// another; an index must fall within the table's own length, e.g. a five-entry table accepts 0
	/// to 4 and index 5 throws IndexOutOfRangeException.
	/// </summary>
	[NonSerializedAttribute]public static float[] DAMAGE;
	[NonSerializedAttribute]public static float[] STABILITY;
	[NonSerializedAttribute]public static float[] ACCURACY;
	[NonSerializedAttribute]public static float[] CAPACITY;
	[NonSerializedAttribute]public static float[] OPERATIONSPEED;
	[NonSerializedAttribute]public static float[] DAMAGEPERSECOND;
	[NonSerializedAttribute]public static float[] GRIPSTABILITYBONUS;
	[NonSerializedAttribute]public static float[] BIPODSTABILITYBONUS;
	[NonSerializedAttribute]public static float[] STOCKSTABILITYBONUS;
	[NonSerializedAttribute]public static float[] HEAVYBARRELSTABILITYBONUS;
	[NonSerializedAttribute]public static float[] LAUNCHERDAMAGEBONUS;
	[NonSerializedAttribute]public static float[] MELEEDAMAGEBONUS;
	[NonSerializedAttribute]public static float[] BARRELLENGTHACCURACYBONUS;
	/// <summary>
	/// NEWMAGAZINECAPACITY stores capacities as floats; converting one to a whole-round count with
	/// an (int) cast truncates toward zero, so 29.9 becomes 29 rather than 30.
	/// </summary>
	[NonSerializedAttribute]public static float[] NEWMAGAZINECAPACITY;
	[NonSerializedAttribute]public static float[] TRAININGACCURACYBONUS;
	[NonSerializedAttribute]public static float[] AMMUNTIONACCURACYBONUS;
	[NonSerializedAttribute]public static float[] AMMUNITIONDAMAGEBONUS;
	[NonSerializedAttribute]public static float[] SUPPRESSORSTABILITYBONUS;
	[NonSerializedAttribute]public static float[] TRAININGSTABILITYBONUS;
	/// <summary>
	/// The three speed multipliers are tables rather than single values; a slot left at 0, the
	/// value every element of a new float[] starts with, turns any duration it scales into 0.
	/// </summary>
	[NonSerializedAttribute]public static float[] RELOADSPEEDMULTIPLIER;
	[NonSerializedAttribute]public static float[] SIGHTINGSPEEDMULTIPLIER;
	[NonSerializedAttribute]public static float[] ACTIONSPEEDMULTIPLIER;
	[NonSerializedAttribute]public static float[] FLASHLIGHTACCURACYBONUS;
	[NonSerializedAttribute]public static float[] SCOPEACCURACYBONUS;
	[NonSerializedAttribute]public static float[] LASERACCURACYBONUS;
	[NonSerializedAttribute]public static float[] AMMUNITIONTYPEACCURACYPENALTY;
	 
	/// <summary>
	/// These two, like UNITCONVERSIONFACTOR above, are ordinary static floats, neither const nor
	/// readonly, so any code can overwrite them, and they read 0 until assigned, which zeroes any
	/// formula that multiplies by them.
	/// </summary>
	[NonSerializedAttribute]public static float GRAVITATIONALCONSTANT;
	[NonSerializedAttribute]public static float POWDERESCAPEVELOCITYCONSTANT;
	
	//current attachments and upgrades table
	[NonSerializedAttribute]public static UnityScript.Lang.Array CURRENTATTACHMENTS;
	/// <summary>
	/// CURRENTATTACHMENTS and CURRENTUPGRADES are UnityScript Array objects, which grow as items
	/// are added and hold elements as object, so each read needs a cast back to the expected type;
	/// both are null until created, and calling Push or length on a null one throws
	/// NullReferenceException.
	/// </summary>
	[NonSerializedAttribute]public static UnityScript.Lang.Array CURRENTUPGRADES;
	
	//instance of the weapon that was compared with the loaded weapon for modifier stat display
	[NonSerializedAttribute]public static Weapon COMPARISONWEAPON;
	
	//challenge monitoring values
	[NonSerializedAttribute]public static bool ZombieAmmoAchieved;
	/// <summary>
	/// The five achievement flags start false and, as statics, stay true once set for the rest of
	/// the process, so an achievement recorded in one range is still recorded in the next.
	/// </summary>
	[NonSerializedAttribute]public static bool RangeScoreAchieved;
	[NonSerializedAttribute]public static bool BoomHeadshotAchieved;
	[NonSerializedAttribute]public static bool ArrowToTheKneeAchieved;
	[NonSerializedAttribute]public static bool AlliedWeaponAchieved;
	/// <summary>
	/// Needed and earned totals are floats while the per-range counts are ints; in a comparison the
	/// int converts to float, which stays exact for whole numbers up to 16777216, while above that
	/// a float cannot hold 16777217 and rounds it.
	/// </summary>
	[NonSerializedAttribute]public static float pointsNeeded;
	[NonSerializedAttribute]public static float pointsEarnedInRange;
	[NonSerializedAttribute]public static int pointsThisRange;
	[NonSerializedAttribute]public static float headShotsNeeded;
	[NonSerializedAttribute]public static float headShotsEarned;
	[NonSerializedAttribute]public static int headShotsThisRange;
	[NonSerializedAttribute]public static float legsNeeded;
	[NonSerializedAttribute]public static float legsShotOff;
	[NonSerializedAttribute]public static int legsShotOffThisRange;

	//GameCircle monitoring
	private GameObject gameCircleObject;
	/// <summary>
	/// isGameCircleServiceReady and achievementsDownloaded are public instance bools, so Unity
	/// serializes them with the component: a value saved in the scene or prefab replaces the false
	/// default when the component loads, unlike the NonSerialized statics above.
	/// </summary>
	public bool isGameCircleServiceReady;
	public bool achievementsDownloaded;
	
	//product versions and modifiers for demo control
	[NonSerializedAttribute]private static string productNameModifier;

	//loading canvas objects
	private GameObject loadingStub;
	/// <summary>
	/// Private instance fields without SerializeField, so Unity neither serializes nor shows them,
	/// each GlobalControl component has its own set, and they stay null until assigned in code.
	/// </summary>
	private string loadingAnimation;
	private UIButton loadingBackground;
	private UIButton loadingStubBtn;
	private UIButton loadingLogo;
	private GameObject loadingCam;

	//class defined asset bundle instances
	[NonSerializedAttribute]public static bool bundlesReady;
	/// <summary>
	/// bundlesReady is a separate flag, not computed from the bundle fields, so it can disagree
	/// with them; it should be set only after every bundle it covers is assigned. The static bundle
	/// fields keep their AssetBundle across scene changes.
	/// </summary>
	[NonSerializedAttribute]public static AssetBundle commonBundle;
	/// <summary>
	/// Unlike the static bundles beside it, this one is per instance and public; Unity will not
	/// load a second bundle with the same contents while one is loaded, so a bundle held here or in
	/// a static must be unloaded before that bundle is loaded again.
	/// </summary>
	public AssetBundle rangeTextureBundle;
	[NonSerializedAttribute]public static AssetBundle weaponBundle;
	[NonSerializedAttribute]public static AssetBundle textureBundle;
	[NonSerializedAttribute]public static AssetBundle caseWeaponBundle;

	//data sources for purchase in simulator techniques
	private int[] nativeMagPriceCash;
	/// <summary>
	/// The price arrays are private per-instance int[] fields, null until assigned; cash and coin
	/// prices live in separate arrays, so the two prices for one item line up only if both arrays
	/// use the same index for it.
	/// </summary>
	private int[] nativeMagPriceCoin;
	private int[] ammoBasePriceCash;
	private int[] ammoBasePriceCoin;
	private int[] standardTrainingPriceCash;
	private int[] masteryTrainingPriceCash;
	
	//message queuing system for >2 messages
	[NonSerializedAttribute]public static UnityScript.Lang.Array queuedNotifications;

	//capability table for type
	[NonSerialized]public static float[] CAPABILITY;
	
	//weapon upgrade default capabilities
	private float defaultBipodStabilityBonus;
	/// <summary>
	/// Default bonus values are private instance fields starting at 0, kept alongside the static
	/// bonus tables; copying one into a table slot copies the number, so later edits to the default
	/// do not reach slots filled earlier.
	/// </summary>
	private float defaultGripStabilityBonus;
	private float defaultStockStabilityBonus;

	private float defaultFlashLightAccuracyBonus;
	/// <summary>
	/// defaultLaserAccuracyBonus, defaultLauncherDamageBonus and defaultBayonetDamageBonus are ints
	/// while the neighbouring defaults are floats; an int stored into a float table converts
	/// exactly, but dividing two ints first truncates, e.g. 7 / 2 gives 3, not 3.5.
	/// </summary>
	private int defaultLaserAccuracyBonus;
	private float defaultSuppressorStabilityBonus;
	
	private int defaultLauncherDamageBonus;
	private int defaultBayonetDamageBonus;
	/// <summary>
	/// previousConfig is static though it sits among instance fields, so every GlobalControl shares
	/// it; it holds the earlier configuration only if copied before ACTIVEWEAPONCONFIG is replaced.
	/// </summary>
	[NonSerialized]public static StorageManager.WeaponConfig previousConfig;

	//static accessor handle for class
	[NonSerializedAttribute]private static GlobalControl _instance;
}
