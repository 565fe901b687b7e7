using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>A weapon in the simulator, loaded as the menu loads it: its SimControl prefab (the mechanism's settings
    /// and the C_* touch colliders) and its gun in the store bundle (the Z_* parts and the clips), as the art would hold
    /// them; driven by touches through SimManager.</summary>
    public abstract class SimulatorTest : EngineTest
    {
        /// <summary>
        /// Each line gives a path, an optional position, a tag and the components. The touch
        /// colliders sit 1.2 apart around the weapon's origin.
        /// </summary>
        protected const string Control = @"
SimControl_M9 @LocalControl : SimWeaponManager, WeaponInit
SimControl_M9/Triggers/C_Slide (0, 1.2, 0) @WeaponCollider : BoxCollider
SimControl_M9/Triggers/C_Magazine (0, -1.2, 0) @WeaponCollider : BoxCollider
SimControl_M9/Triggers/C_Trigger (0, 0, -1.2) @WeaponCollider : BoxCollider
SimControl_M9/Triggers/C_Hammer (0, 1.2, -1.2) @WeaponCollider : BoxCollider
SimControl_M9/Triggers/C_Safety (0, 0, 1.2) @WeaponCollider : BoxCollider
SimControl_M9/Triggers/C_FMSwitch (0, -1.2, 1.2) @WeaponCollider : BoxCollider
";

        /// <summary>
        /// Each clip is a name with its length, with any event in brackets at its time. Fire runs
        /// 0.1 with EjectThenChamber at 0.05.
        /// </summary>
        protected const string PistolClips = "Fire=0.1(EjectThenChamber@0.05);FireEmpty=0.1(EjectEmptyShell@0.05);FireDry=0.1;Reload=0.2";

        // The parts every gun here has: its slide, magazine, ejection port and hammer.
        const string Pistol = @"
M9/Z_Weapon/Z_SlideRoot/Z_Slide (0, 1.2, 0)
M9/Z_Weapon/Z_SlideRoot/Z_SlideMax (0, 1.2, 0.5)
M9/Z_Weapon/Z_MagazineRoot (0, -1.2, 0)
M9/Z_Weapon/Z_MagazineRoot/Z_Magazine
M9/Z_Weapon/Z_MagazineRoot/Z_MagThreshold (0, -0.1, 0)
M9/Z_Weapon/Z_AmmoEjection
M9/Z_Weapon/Z_HammerRoot/Z_Hammer
";

        protected SimWeaponManager weapon;

        /// <summary>Reaches the menu, lets the test set the prefab's mechanism, and enters the simulator with the weapon,
        /// its touch colliders and gun parts added to the rig's (written for the M9, named for the weapon).</summary>
        protected void Load(Weapon loaded, string gun, string clips, Action<SimWeaponManager> settings = null, string triggers = "")
        {
            string name = loaded.shortNameOfItem, folder = "Guns/" + loaded.packPath + "/";
            // Every "M9" in the tables becomes the weapon's short name, so the M9 layout serves
            // any weapon.
            AddResource(folder + "SimControl_" + name + ".prefab", (Control + triggers).Replace("SimControl_M9", "SimControl_" + name));
            AddGunArt(loaded, (Pistol + gun).Replace("M9", name), clips);
            StartToMenu();
            var prefab = ((GameObject)Resources.Load(folder + "SimControl_" + name)).GetComponent<SimWeaponManager>();
            // Defaults go on the loaded prefab before the weapon is made active and launched, so
            // the simulator's copy carries them. The test's settings run after and can override
            // them.
            prefab.receiverProperties.receiverType = ReceiverType.Pistol;
            prefab.receiverProperties.fireMode = FireModes.Semi;
            prefab.hammerClass.doubleAction = true;
            prefab.slideClass.soundExtended = new AudioClip { name = "SlideBack", length = 0.3f };
            prefab.fireSounds.empty = new AudioClip { name = "Click", length = 0.3f };
            settings?.Invoke(prefab);
            GlobalControl.SELFREFERENCE.SetActiveWeapon(loaded);
            MenuInterface.selfReference.StartCoroutine(MenuInterface.selfReference.LaunchShowcase(GameMode.Simulator));
            WaitForTheGun();
        }

        /// <summary>Steps until the loaded gun's mechanism is set up.</summary>
        protected void WaitForTheGun()
        {
            // The tagged object is checked before its component is read, since the gun may not
            // exist yet. After 200 steps the test fails.
            Assert.True(PlayerLoop.StepUntil(() => GameObject.FindWithTag("LocalControl") && GameObject.FindWithTag("LocalControl").GetComponent<SimWeaponManager>().weaponManagerIsSetup, 200));
            weapon = GameObject.FindWithTag("LocalControl").GetComponent<SimWeaponManager>();
            PlayerLoop.Step(2);
        }

        /// <summary>Whether one of the gun's sources is playing the clip.</summary>
        protected static bool Playing(AudioClip clip)
        {
            return SimWeaponManager.WEAPON.GetComponents<AudioSource>().Any(a => a.clip == clip && a.isPlaying);
        }

        /// <summary>
        /// The touch is kept across calls so Lift ends the last finger where it was.
        /// </summary>
        static Touch touch;

        /// <summary>A finger on the world point, for a frame: put down, or moved there if already down.</summary>
        protected static void Finger(Vector3 world, int frames = 1)
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(world);
            // If a finger is already down this frame moves it; otherwise it begins.
            bool down = Input.touchCount == 1;
            touch = new Touch { position = new Vector2(screen.x, screen.y), phase = down ? TouchPhase.Moved : TouchPhase.Began, tapCount = 1 };
            Input.touches = new[] { touch };
            PlayerLoop.Step();
            // Later frames of the hold report the finger as still.
            touch.phase = TouchPhase.Stationary;
            Input.touches = new[] { touch };
            if (frames > 1) PlayerLoop.Step(frames - 1);
        }

        /// <summary>Lifts the finger, a tap's end, and lets the release run.</summary>
        protected static void Lift(int frames = 2)
        {
            touch.phase = TouchPhase.Ended;
            Input.touches = new[] { touch };
            PlayerLoop.Step();
            // Touches are cleared after the Ended frame, so the release frames see no finger.
            Input.touches = new Touch[0];
            PlayerLoop.Step(frames);
        }

        /// <summary>A touch held on a collider's face toward the camera, then lifted.</summary>
        protected static void Tap(string collider, int frames = 2)
        {
            Finger(Face(collider), frames);
            Lift();
        }

        protected static Vector3 Face(string collider)
        {
            // This adds half a default BoxCollider's size along x, putting the point on the face
            // rather than at the centre.
            return GameObject.Find(collider).transform.position + new Vector3(0.5f, 0, 0);
        }

        /// <summary>Pulls the slide to its end and holds it there for the frames given.</summary>
        protected static void PullSlide(int holdFrames = 1)
        {
            Vector3 start = Face("C_Slide");
            // The finger is held three frames on the face, then moved along z to 0.6. That is past
            // Z_SlideMax at 0.5, so the slide reaches its end.
            Finger(start, 3);
            Finger(start + new Vector3(0, 0, 0.3f));
            Finger(start + new Vector3(0, 0, 0.6f), holdFrames);
        }

        protected static void Rack()
        {
            PullSlide();
            Lift(10);
        }

        protected static void Shoot()
        {
            Tap("Triggers/C_Trigger");
            // Five more frames let the shot's clip and its events run.
            PlayerLoop.Step(5);
        }
    }
}
