/*
 * Checks the M9's simulated mechanism from end to end. Each test loads the gun through the rig's
 * Load, sometimes adding extra gun parts, touch colliders or prefab settings. It then drives the
 * gun with finger touches and player-loop steps, and checks the manager's state, where the parts
 * moved to and which sounds play. The local Load overload puts the rail and mount parts ahead of
 * every gun description, so each test lists only the parts its own mechanism needs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The M9's mechanism worked by touches.</summary>
    public class SimulatorTests : SimulatorTest
    {
        // The M9's rails and mount point, which its default configuration names.
        const string Rails = "M9/Z_Weapon/Up_Scope\nM9/Z_Weapon/A_Stock\nM9/Z_Weapon/A_Barrel\n";

        /// <summary>
        /// Rails comes first so the M9's default configuration finds the rails and mount point it
        /// names. Any extra parts in gun follow them, and the base Load renames everything for the
        /// weapon's short name.
        /// </summary>
        void Load(string gun, string clips, Action<SimWeaponManager> settings = null, string triggers = "")
        {
            Load(GlobalControl.weapon_M9, Rails + gun, clips, settings, triggers);
        }

        [Fact]
        public void LoadingAWeaponSetsUpThePartsItHas()
        {
            // Limited ammo is switched off in prefs before loading, and the useUnlimitedAmmo check
            // at the end relies on that.
            PlayerPrefs.SetInt("SIMULATOR_LIMITEDAMMO", 0);
            // No extra parts are given and no safety or selector states are set. So safety,
            // fire-select and cylinder logic are expected to be absent, even though the control
            // prefab carries C_Safety and C_FMSwitch colliders.
            Load("", PistolClips);
            Assert.Same(GameObject.Find("SimControl_M9/M9"), SimWeaponManager.WEAPON);
            Assert.NotNull(weapon.GetComponent<GunSimReceiverLogic>());
            Assert.NotNull(weapon.GetComponent<LogicSlide>());
            Assert.NotNull(weapon.GetComponent<LogicHammer>());
            Assert.NotNull(weapon.GetComponent<LogicMagazine>());
            Assert.NotNull(weapon.GetComponent<SimShellManager>());
            Assert.Null(weapon.GetComponent<LogicSafety>());
            Assert.Null(weapon.GetComponent<FireSelectLogic>());
            Assert.Null(weapon.GetComponent<CylinderLogic>());
            // Nothing has been racked yet, so all 15 rounds of the capacity are still counted as
            // ammo.
            Assert.Equal(15, weapon.magazineCapacity);
            Assert.Equal(15, weapon.GetAmmo());
            Assert.True(weapon.useUnlimitedAmmo);
            Assert.Equal("Sim_TestChamber", weapon.GetComponent<SimManager>().GetSimMaterial().name);
        }

        [Fact]
        public void RackingTheSlideFeedsARoundAndItSpringsBack()
        {
            Load("", PistolClips);
            // PullSlide drags 0.6 along z from the C_Slide face, past Z_SlideMax at 0.5, and holds
            // for one frame. At full extension a round has already left the magazine, so 15 drops
            // to 14.
            PullSlide();
            Assert.Equal(SlidePosition.Extended, weapon.slideClass.position);
            Assert.Equal(14, weapon.GetAmmo());
            Assert.True(Playing(weapon.slideClass.soundExtended));

            // The ten frames after the lift let the slide spring back and chamber the round it
            // took.
            Lift(10);
            Assert.Equal(SlidePosition.Returned, weapon.slideClass.position);
            Assert.Equal(ChamberState.Loaded, weapon.receiverProperties.chamberState);
            // Z_Slide was placed at z 0, so a returned slide sits back there.
            Assert.Equal(0f, GameObject.Find("Z_Slide").transform.position.z - 0f, 3);
        }

        [Fact]
        public void ASlideHeldAtItsEndEngagesTheSlideReleaseAfterASecondAndAHalf()
        {
            // Z_SlideReleaseUp is raised 0.1 above the other release parts, and an engaged release
            // moves Z_SlideRelease to that height.
            Load("M9/Z_Weapon/Z_SlideReleaseRoot/Z_SlideRelease\nM9/Z_Weapon/Z_SlideReleaseRoot/Z_SlideReleaseReset\nM9/Z_Weapon/Z_SlideReleaseRoot/Z_SlideReleaseUp (0, 0.1, 0)\n", PistolClips);
            // Holding for 70 frames is not yet enough to engage the release; ten more frames at
            // the slide face cross the threshold the test name puts at a second and a half.
            PullSlide(70);
            Assert.False(weapon.slideClass.releaseEngaged);
            Finger(Face("C_Slide"), 10);
            Assert.True(weapon.slideClass.releaseEngaged);
            Assert.Equal(0.1f, GameObject.Find("Z_SlideRelease").transform.localPosition.y, 3);

            // With the release engaged, lifting leaves the slide extended instead of letting it
            // spring back.
            Lift(10);
            Assert.Equal(SlidePosition.Extended, weapon.slideClass.position);
        }

        /// <summary>Swipes the magazine down past its resistance, then draws it the distance given.</summary>
        static void DragMagazine(float distance)
        {
            // The swipe starts 0.45 above the collider face. The first 0.35 of downward travel is
            // the resistance, and only the given distance beyond that draws the magazine.
            Vector3 start = Face("C_Magazine") + new Vector3(0, 0.45f, 0);
            Finger(start, 2);
            Finger(start + new Vector3(0, -0.3f, 0));
            Finger(start + new Vector3(0, -0.35f, 0));
            Finger(start + new Vector3(0, -0.35f - distance, 0), 2);
        }

        /// <summary>
        /// Racking takes one round, leaving 14 plus one chambered. Each of the 15 shots fires the
        /// chambered round and feeds the next, so the magazine reaches 0 and the slide locks back
        /// extended.
        /// </summary>
        [Fact]
        public void AnEmptyMagazineSwipedOutIsReloadedAndTheHeldBackSlideFeedsARound()
        {
            Load("", PistolClips);
            Rack();
            for (int shot = 0; shot < 15; shot++) Shoot();
            Assert.Equal(0, weapon.GetAmmo());
            Assert.Equal(15, weapon.shotsFired);
            Assert.Equal(SlidePosition.Extended, weapon.slideClass.position);

            // A draw of 0.25 carries Z_Magazine below Z_MagThreshold's -0.1, which the next check
            // confirms.
            DragMagazine(0.25f);
            Assert.True(GameObject.Find("Z_Magazine").transform.localPosition.y < -0.1f);
            // The reload runs during the 80 frames after the lift. The held-back slide then strips
            // one round from the fresh 15, leaving 14 with feeding under way.
            Lift(80);
            Assert.Equal(1, weapon.reloadsPerformed);
            Assert.Equal(14, weapon.GetAmmo());
            Assert.True(weapon.receiverProperties.isFeeding);
        }

        [Fact]
        public void AMagazineNotPastItsThresholdSnapsBack()
        {
            Load("", PistolClips);
            // A draw of 0.05 moves the magazine down but keeps it above the -0.1 threshold. On
            // lift it snaps back to 0 and no reload is counted.
            DragMagazine(0.05f);
            Assert.True(GameObject.Find("Z_Magazine").transform.localPosition.y < 0f);
            Lift(80);
            Assert.Equal(0f, GameObject.Find("Z_Magazine").transform.localPosition.y);
            Assert.Equal(0, weapon.reloadsPerformed);
        }

        /// <summary>
        /// Z_SafetyOn sits 0.2 above Z_SafetyOff, and an engaged safety moves Z_Safety to that
        /// height.
        /// </summary>
        const string SafetyParts = "M9/Z_Weapon/Z_SafetyRoot/Z_Safety\nM9/Z_Weapon/Z_SafetyRoot/Z_SafetyOff\nM9/Z_Weapon/Z_SafetyRoot/Z_SafetyOn (0, 0.2, 0)\n";

        [Fact]
        public void TheSafetyStepsThroughItsStatesAndLocksTheGun()
        {
            // There are two states: a plain one, and one that engages the safety and locks the
            // slide and hammer. The first tap steps into the second state, and the later tap steps
            // back out of it.
            Load(SafetyParts, PistolClips, gun => gun.safetyProperties.safetyStates = new[]
            {
                new SafetyFunctions(), new SafetyFunctions { engagesSafety = true, locksSlide = true, locksHammer = true }
            });
            Rack();
            Tap("Triggers/C_Safety");
            Assert.True(weapon.safetyProperties.safetyEngaged);
            Assert.True(weapon.slideClass.locked);
            Assert.True(weapon.hammerClass.locked);
            Assert.Equal(0.2f, GameObject.Find("Z_Safety").transform.localPosition.y, 3);
            // With the hammer locked the trigger fires nothing, and the locked slide stays
            // Returned when pulled.
            Shoot();
            Assert.Equal(0, weapon.shotsFired);
            PullSlide();
            Assert.Equal(SlidePosition.Returned, weapon.slideClass.position);
            Lift();

            Tap("Triggers/C_Safety");
            Assert.False(weapon.safetyProperties.safetyEngaged);
            Shoot();
            Assert.Equal(1, weapon.shotsFired);
        }

        [Fact]
        public void TheSelectorRunsBackAndForthThroughItsModes()
        {
            // Z_FMFull is raised 0.3. The switch moves there on the second tap, when Full is
            // selected.
            Load("M9/Z_Weapon/Z_FMRoot/Z_FMSwitch\nM9/Z_Weapon/Z_FMRoot/Z_FMSafe\nM9/Z_Weapon/Z_FMRoot/Z_FMSemi\nM9/Z_Weapon/Z_FMRoot/Z_FMFull (0, 0.3, 0)\n", PistolClips, gun =>
            {
                // Starting from Safe, the taps go Semi, Full, then back to Semi and Safe,
                // reversing at the ends rather than wrapping round.
                gun.receiverProperties.fireMode = FireModes.Safe;
                gun.fireSelectProps.selectFireStates = new[]
                {
                    new FireSelectState { fireMode = FireModes.Safe }, new FireSelectState { fireMode = FireModes.Semi }, new FireSelectState { fireMode = FireModes.Full }
                };
            });
            var modes = new System.Collections.Generic.List<FireModes>();
            for (int i = 0; i < 4; i++)
            {
                Tap("Triggers/C_FMSwitch");
                modes.Add(weapon.receiverProperties.fireMode);
                if (i == 1) Assert.Equal(0.3f, GameObject.Find("Z_FMSwitch").transform.localPosition.y, 3);
            }
            Assert.Equal(new[] { FireModes.Semi, FireModes.Full, FireModes.Semi, FireModes.Safe }, modes);
            // The selector has ended on Safe, so even a racked gun does not fire.
            Rack();
            Shoot();
            Assert.Equal(0, weapon.shotsFired);
        }

        [Fact]
        public void APistolShotIsCountedAndItsClipEjectsTheShellAndChambersTheNext()
        {
            Load("", PistolClips);
            Rack();
            // Holding the trigger for two frames fires, but the checks come before the Fire clip
            // ends: the chamber reads Fired, Fire_copy is playing, and the ammo still shows 14
            // after the rack.
            Finger(Face("Triggers/C_Trigger"), 2);
            Assert.Equal(1, weapon.shotsFired);
            Assert.Equal(ChamberState.Fired, weapon.receiverProperties.chamberState);
            Assert.True(SimWeaponManager.WEAPON.GetComponent<Animation>().IsPlaying("Fire_copy"));
            Assert.Equal(14, weapon.GetAmmo());

            // Within five more frames the clip's EjectThenChamber step chambers the next round,
            // taking 14 to 13. It leaves exactly one active shell under Z_AmmoEjection.
            Lift(5);
            Assert.Equal(ChamberState.Loaded, weapon.receiverProperties.chamberState);
            Assert.Equal(13, weapon.GetAmmo());
            Assert.Single(GameObject.Find("Z_AmmoEjection").transform.Cast<Transform>(), shell => shell.gameObject.activeSelf);
        }

        [Fact]
        public void ADryTriggerClicks()
        {
            // The gun was never racked, so the chamber is empty and the trigger plays the Click
            // set in Load instead of firing.
            Load("", PistolClips);
            Finger(Face("Triggers/C_Trigger"), 3);
            Assert.Equal(0, weapon.shotsFired);
            Assert.True(Playing(weapon.fireSounds.empty));
        }

        [Fact]
        public void AnOpenBoltStaysBackAndSpendsItsOwnAmmo()
        {
            // With an open bolt, racking leaves the slide held back and all 15 rounds still in the
            // magazine. Each shot takes its round straight from the magazine (15 to 14), and the
            // slide ends extended again.
            Load("", "Fire=0.1(EjectShell@0.05);Reload=0.2", gun => gun.receiverProperties.receiverType = ReceiverType.OpenBolt);
            Rack();
            Assert.Equal(SlidePosition.Extended, weapon.slideClass.position);
            Assert.Equal(15, weapon.GetAmmo());
            Shoot();
            Assert.Equal(1, weapon.shotsFired);
            Assert.Equal(14, weapon.GetAmmo());
            Assert.Equal(SlidePosition.Extended, weapon.slideClass.position);
        }

        [Fact]
        public void TheBurstToggleMakesFullFireStopAtTheBurstLimit()
        {
            Load("M9/Z_Weapon/Z_BurstToggleRoot/Z_BurstToggle\nM9/Z_Weapon/Z_BurstToggleRoot/Z_ToggleOn (0, 0.1, 0)\nM9/Z_Weapon/Z_BurstToggleRoot/Z_ToggleOff\n", PistolClips, gun =>
            {
                gun.receiverProperties.receiverType = ReceiverType.ClosedBolt;
                gun.receiverProperties.fireMode = FireModes.Full;
                // The gun is set to full fire, but the burst limit of 3 only applies once the
                // toggle is on.
                gun.receiverProperties.burstLimit = 3;
            }, "SimControl_M9/Triggers/C_Burst (0, -1.2, -1.2) @AttachmentCollider : BoxCollider, Famas_BurstToggle\n");
            Tap("Triggers/C_Attachment");
            Assert.True(weapon.GetComponent<GunSimReceiverLogic>().burstToggleEnabled);
            // Switching the toggle on moves Z_BurstToggle up to Z_ToggleOn's 0.1.
            Assert.Equal(0.1f, GameObject.Find("Z_BurstToggle").transform.localPosition.y, 3);
            Rack();
            // The trigger is held for 150 frames, yet the shot count stops at the burst limit of
            // 3.
            Finger(Face("Triggers/C_Trigger"), 150);
            Lift();
            Assert.Equal(3, weapon.shotsFired);
        }

        [Fact]
        public void TheRevolversTriggerTurnsTheCylinderAndAShakeReloadsItOpen()
        {
            // Fifteen Bullet children sit under Z_Cylinder, one for each chamber.
            string chambers = string.Concat(Enumerable.Range(0, 15).Select(i => "M9/Z_Weapon/Z_Cylinder/Bullet" + i + "\n"));
            Load(chambers, "Fire=0.1;Reload1=0.2;Reload2=0.2;Reload3=0.2", gun => gun.receiverProperties.receiverType = ReceiverType.Revolver,
                "SimControl_M9/Triggers/C_CylinderLatch (0, -1.2, -2.4) @WeaponCollider : BoxCollider\n" +
                "SimControl_M9/Triggers/C_Cylinder (0, -2.4, -2.4) @WeaponCollider : BoxCollider\n");
            Tap("Triggers/C_Trigger");
            PlayerLoop.Step(20);
            Assert.Equal(1, weapon.shotsFired);
            // One trigger pull fires chamber 0 and advances to chamber 1. The cylinder turns 24
            // degrees, which is 360 divided by 15 chambers, so a whole spin later lands back on
            // 24.
            Assert.Equal(ChamberState.Fired, weapon.cylinderProperties.chamberStates[0]);
            Assert.Equal(1, weapon.cylinderProperties.activeChamber);
            Assert.Equal(24f, GameObject.Find("Z_Cylinder").transform.localEulerAngles.x, 3);

            // A swipe down the cylinder spins it a whole turn, back onto the same chamber.
            Finger(Face("Triggers/C_Cylinder"), 2);
            Finger(Face("Triggers/C_Cylinder") - new Vector3(0, 0.5f, 0));
            Lift(80);
            Assert.False(weapon.cylinderLogic.doSpin);
            Assert.Equal(24f, GameObject.Find("Z_Cylinder").transform.localEulerAngles.x, 3);

            // The latch opens the cylinder. A sideways acceleration of 3 then serves as the shake
            // that loads every chamber, closes the cylinder and counts one reload.
            Tap("Triggers/C_CylinderLatch");
            PlayerLoop.Step(30);
            Assert.True(weapon.cylinderLogic.cylinderOpen);
            Input.acceleration = new Vector3(3f, 0, 0);
            PlayerLoop.Step(50);
            Assert.False(weapon.cylinderLogic.cylinderOpen);
            Assert.All(weapon.cylinderProperties.chamberStates, chamber => Assert.Equal(ChamberState.Loaded, chamber));
            Assert.Equal(1, weapon.reloadsPerformed);
        }

        [Fact]
        public void TheSlidingTriggerIronSightsAndLidMoveTheirPartsAndAnOpenLidBlocksFiring()
        {
            Load(@"
M9/Z_Weapon/Z_SlidingTriggerRoot/Z_SlidingTrigger (0, 0, -1.2)
M9/Z_Weapon/Z_SlidingTriggerRoot/Z_SlidingTriggerMin (0, 0, -1.2)
M9/Z_Weapon/Z_SlidingTriggerRoot/Z_SlidingTriggerMax (0, 0, -0.9)
M9/Z_Weapon/Z_VerticalIronSightRoot/Z_IronSight
M9/Z_Weapon/Z_VerticalIronSightRoot/Z_IronSightUpRot <60, 0, 0>
M9/Z_Weapon/Z_TopLidRoot
", PistolClips + ";ReloadOpen=0.2;ReloadClose=0.2", null, @"
SimControl_M9/Triggers/C_VerticalIronSights (0, 2.4, 0) @WeaponCollider : BoxCollider
SimControl_M9/Triggers/C_Lid (0, 2.4, 1.2) @WeaponCollider : BoxCollider
");
            Rack();
            Vector3 trigger = Face("C_SlidingTrigger");
            Finger(trigger, 3);
            Finger(trigger + new Vector3(0, 0, 0.15f));
            // A push of 0.15 moves the trigger halfway across the 0.3 span from
            // Z_SlidingTriggerMin at -1.2 to Max at -0.9, reaching -1.05 without firing. The full
            // 0.3 push fires.
            Assert.Equal(-1.05f, GameObject.Find("Z_SlidingTrigger").transform.position.z, 3);
            Assert.Equal(0, weapon.shotsFired);
            Finger(trigger + new Vector3(0, 0, 0.3f), 2);
            Assert.Equal(1, weapon.shotsFired);
            Lift(10);
            // Lifting the finger returns the trigger to its minimum at -1.2.
            Assert.Equal(-1.2f, GameObject.Find("Z_SlidingTrigger").transform.position.z, 3);

            // Each tap holds for 30 frames so the sight can turn to Z_IronSightUpRot's 60 degrees;
            // the second tap folds it back to 0.
            Tap("Triggers/C_VerticalIronSights", 30);
            Assert.Equal(60f, GameObject.Find("Z_IronSight").transform.localEulerAngles.x, 1);
            Tap("Triggers/C_VerticalIronSights", 30);
            Assert.Equal(0f, GameObject.Find("Z_IronSight").transform.localEulerAngles.x, 1);

            // The lid swipe starts 0.45 below the collider face and moves 0.3 up. Once the lid is
            // open, the second full trigger pull leaves the count at 1.
            Vector3 lid = Face("C_Lid") + new Vector3(0, -0.45f, 0);
            Finger(lid, 2);
            Finger(lid + new Vector3(0, 0.3f, 0), 20);
            Lift();
            Assert.True(weapon.weaponIsOpen);
            Finger(trigger, 3);
            Finger(trigger + new Vector3(0, 0, 0.3f), 2);
            Lift();
            Assert.Equal(1, weapon.shotsFired);
        }

        [Fact]
        public void TheMGLMagazineReleaseFindsTheSimulatorAndSwipesOpen()
        {
            Load("M9/Z_Weapon/Z_MagRelease (0, -1.2, -2.4)\nM9/Z_Weapon/Z_MagReleaseEngaged (0, -1.2, -2.2)\n", PistolClips, null,
                "SimControl_M9/Triggers/C_MGL (0, -1.2, -2.4) @AttachmentCollider : BoxCollider, MGL_MagRelease\n");
            var release = GameObject.Find("Z_MagRelease").GetComponentInChildren<MGL_MagRelease>();
            Vector3 start = Face("Z_MagRelease");
            Finger(start, 2);
            Finger(start + new Vector3(0, 0, -0.2f), 2);
            Lift();
            // After the 0.2 swipe the release reports engaged, and the part sits at
            // Z_MagReleaseEngaged's z of -2.2.
            Assert.True(release.GetReleaseState());
            Assert.Equal(-2.2f, GameObject.Find("Z_MagRelease").transform.position.z, 3);
        }
    }
}
