/*
 * Drives the shooting alley end to end inside the engine test harness. OpenRange registers text
 * prefabs as resources (the alley, the event's target layout, one target per kind, the
 * first-person controls and the M9 range weapon with its gun art) and links each target's pieces
 * to its TargetHandler. It then reaches the menu, selects the M9 and steps frames until the range
 * reports active, leaving the live range and gun in two fields. Tests fire through the UI fire
 * button or call the gun directly, then read the score and ammo from labels and static fields.
 * Statics that a test changes are put back in finally blocks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The shooting alley, opened from the menu as its event button opens it: the range, its target layout, the
    /// targets, the first person controls and the range weapon as their prefabs would hold them; fired through a press of
    /// the range UI's fire button, as the player fires.</summary>
    public class RangeTests : EngineTest
    {
        // The alley's target layout: two targets ten metres down the range, and the camera's place.
        const string Layout = @"
Layout
Layout/SPAWNPOINT_StaticRangeCamera (0, 1, 0) : Camera
Layout/Spawn_1 (0, 0, 10) : SpawnHandler{targetType=Terrorist; targetHealth=40}
Layout/Spawn_2 (3, 0, 10) : SpawnHandler{targetType=Terrorist; targetHealth=40}
";

        // A target: its body, its head and two legs that report to it.
        const string Target = @"
Target : TargetHandler{targetType=Terrorist}, Animation[PopUp=0.1;TakeHit=0.1;PopDown=0.1]
Target/TargetStrut/Target (0, 1, 0) @Target : BoxCollider
Target/TargetStrut/Target/Head (0, 1, 0) @TargetHead : BoxCollider, Renderer, DestructableHandler{isHead=True; useSubDamage=True}
Target/TargetStrut/Target/LegL (-0.6, -1.5, 0) @TargetHead : BoxCollider, Renderer, DestructableHandler{isLimb=True; useSubDamage=True; health=1}
Target/TargetStrut/Target/LegR (0.6, -1.5, 0) @TargetHead : BoxCollider, Renderer, DestructableHandler{isLimb=True; useSubDamage=True; health=1}
";

        /// <summary>
        /// Set by OpenRange from GlobalControl.CURRENTRANGEHANDLER and null until it runs; after
        /// NewEvent, tests keep reading this reference for rangeIsActive and liveTargets.
        /// </summary>
        SpawnedRangeHandler range;
        RangeGunHandler gun;

        /// <summary>Reaches the menu with the M9 chosen and opens the alley event given.</summary>
        void OpenRange(LadderEvent rangeEvent, string layout = Layout, string target = Target, string weapon = "maxMagCapacity=15; fireMode=Semi", string clips = "Fire=0.1;RangeReload=0.3", string gunParts = "", string weaponComponents = "", System.Action<RangeGunHandler> settings = null)
        {
            // The alley holds a bottle DestructableHandler at x=-3 and a lamp RangeExtrasHandler
            // at x=-6 that goes out after two hits, both at z=10 beside the targets.
            AddResource("RangePrefabs/Prefab_ShootingAlley.prefab", @"
Prefab_ShootingAlley : SpawnedRangeHandler
Prefab_ShootingAlley/Bottle (-3, 1, 10) @Destructable : BoxCollider, Renderer, DestructableHandler
Prefab_ShootingAlley/Lamp (-6, 1, 10) @RangeExtra : BoxCollider, RangeExtrasHandler{hitsBeforeDisable=2}");
            AddResource("RangeTextures/Materials/Alley_Dif.mat", "");
            // The layout is registered under the event's own eventRange suffix, so this argument
            // only feeds the event being opened; tests that move on to other events register those
            // layouts themselves beforehand.
            AddResource("RangePrefabs/Targets/00_ShootingAlley/Prefab_Targets_ShootingAlley" + rangeEvent.eventRange + ".prefab", layout);
            AddResource("RangeTargets/Target_Default_Terry.prefab", target);
            // Each zombie prefab is the same target text with its type swapped to Zombie1, Zombie2
            // or Zombie3, so a test's changed target text reaches the zombies too; the swap only
            // matches "targetType=Terrorist".
            foreach (string zombie in new[] { "1", "2", "3" })
                AddResource("RangeTargets/Target_Default_Zombie_" + zombie + ".prefab", target.Replace("targetType=Terrorist", "targetType=Zombie" + zombie));
            // Camera.main finds the Main Camera through its MainCamera tag, and FireAt and the
            // aim-assist tests turn that camera.
            AddResource("Interface/FirstPersonControls.prefab", @"
FirstPersonControls
FirstPersonControls/First Person Controls/Player : FirstPersonControls, AimAssist, ClampCameraRotation
FirstPersonControls/First Person Controls/Player/Main Camera @MainCamera : Camera, ClampCameraRotation
FirstPersonControls/First Person Controls/Player/Reticle");
            // The weapon argument is spliced inside RangeGunHandler's braces, and weaponComponents
            // is appended after AudioSource, so it has to begin with ", ".
            AddResource("RangeWeapons/RangeWeapon_M9.prefab", @"
RangeWeapon_M9 @Gun : RangeGunHandler{" + weapon + @"}, Camera, AudioSource" + weaponComponents + @"
RangeWeapon_M9/ParentPivot/Unsighted_Pivot
RangeWeapon_M9/ParentPivot/Sighted_Pivot");
            // The fixed part list ends with a newline so gunParts can add whole lines; clips is a
            // name=length list, 0.1 s for Fire and 0.3 s for RangeReload by default.
            AddGunArt(GlobalControl.weapon_M9, "M9/Z_Weapon/Up_Scope\nM9/Z_Weapon/A_Stock\nM9/Z_Weapon/A_Barrel\nM9/Z_Weapon/Z_AmmoEjection\nM9/Z_Weapon/Z_LoadingShell\n" + gunParts, clips);
            // The links are made on the loaded assets, before any clone exists, so every target
            // the range spawns copies them.
            foreach (string name in new[] { "Terry", "Zombie_1", "Zombie_2", "Zombie_3" })
            {
                // The pieces report to their target, as the prefab links them.
                var asset = (GameObject)Resources.Load("RangeTargets/Target_Default_" + name);
                // A target's centre and main collider are the TargetStrut/Target child, placed one
                // metre above its spawn point, which is where Body aims.
                asset.GetComponent<TargetHandler>().targetCentre = asset.transform.Find("TargetStrut/Target");
                asset.GetComponent<TargetHandler>().mainCollider = asset.transform.Find("TargetStrut/Target").GetComponent<BoxCollider>();
                // Every head and leg reports its damage to the root TargetHandler of its own
                // asset.
                foreach (var piece in asset.GetComponentsInChildren<DestructableHandler>()) piece.target = asset.GetComponent<TargetHandler>();
            }
            StartToMenu();
            // The settings hook edits the loaded weapon prefab before OpenRange spawns the gun
            // from it, so the spawned gun starts with those values.
            settings?.Invoke(((GameObject)Resources.Load("RangeWeapons/RangeWeapon_M9")).GetComponent<RangeGunHandler>());
            GlobalControl.SELFREFERENCE.SetActiveWeapon(GlobalControl.weapon_M9);
            GlobalControl.SELFREFERENCE.StartCoroutine(GlobalControl.SELFREFERENCE.LoadStoreWeaponBundle(GlobalControl.weapon_M9));
            MenuInterface.selfReference.OpenRange(rangeEvent);
            // Waits up to 300 frames. The first operand uses Unity's object truth test, so a
            // missing or destroyed handler counts as not ready instead of throwing.
            Assert.True(PlayerLoop.StepUntil(() => GlobalControl.CURRENTRANGEHANDLER && GlobalControl.CURRENTRANGEHANDLER.rangeIsActive, 300));
            range = GlobalControl.CURRENTRANGEHANDLER;
            gun = GlobalControl.CURRENTGUNHANDLER;
            // Twenty frames at 0.02 s each are 0.4 s, longer than the 0.1 s PopUp clip, so the
            // targets are up before a test shoots.
            PlayerLoop.Step(20);
        }

        /// <summary>Turns the player's camera to the point and fires once: the fire button pressed for a frame.</summary>
        void FireAt(Vector3 point)
        {
            // Only the main camera's rotation aims the shot; the gun's own transform is left
            // alone.
            Camera.main.transform.LookAt(point);
            UIButton fire = Button("FireBackgroundParent/Background_Fire");
            // Press and release one frame apart act as a single tap, so a semi-auto gun is
            // released again before the next FireAt.
            fire.Touch(POINTER_INFO.INPUT_EVENT.PRESS);
            PlayerLoop.Step();
            fire.Touch(POINTER_INFO.INPUT_EVENT.RELEASE);
            // Thirty frames (0.6 s) cover the 0.1 s Fire clip and the rate of fire, so
            // back-to-back FireAt calls each spend a round.
            PlayerLoop.Step(30);
        }

        /// <summary>
        /// Finds a button under RangeUI-Started, the range's in-play UI on the menu object.
        /// </summary>
        static UIButton Button(string path)
        {
            return MenuInterface.selfReference.transform.Find("RangeUI-Started/" + path).GetComponent<UIButton>();
        }

        /// <summary>The running score, as the range shows it.</summary>
        static int Score()
        {
            // AllowThousands lets a score shown with group separators parse.
            return int.Parse(Label("RangeTopUIPanel/TabbackgroundParentLeft/ScoreCountLabel"), System.Globalization.NumberStyles.AllowThousands);
        }

        /// <summary>The text of a label of the range's UI.</summary>
        static string Label(string path)
        {
            return MenuInterface.selfReference.transform.Find("RangeUI-Started/" + path).GetComponent<SpriteText>().Text;
        }

        /// <summary>
        /// Body(0) is (0, 1, 10), the centre of the target at Spawn_1, and Body(1) is (3, 1, 10),
        /// the one at Spawn_2; each head sits one metre higher.
        /// </summary>
        static Vector3 Body(int target) { return new Vector3(3 * target, 1, 10); }

        [Fact]
        public void AShotSpendsARoundAndScoresOnTheTargetUntilItFalls()
        {
            OpenRange(LadderEvents.event_Alley_01);
            TargetHandler target = range.liveTargets[0];
            Assert.True(target.isReady);
            FireAt(Body(0));
            // One semi shot takes the 15-round magazine to 14, both in the static count and in the
            // ammo label.
            Assert.Equal(14, RangeGunHandler.ammo);
            Assert.Equal("14", Label("RangeTopUIPanel/TabbackgroundParentRight/AmmoCountLabel"));
            // The first body hit scores between bulletDamage and 5% above it, each bound cut to an
            // int.
            Assert.InRange(Score(), (int)gun.bulletDamage, (int)(gun.bulletDamage * 1.05f));

            while (target.isReady) FireAt(Body(0));
            // The total stops at 40, the targetHealth the layout gives this target, however much
            // damage the rounds did.
            Assert.Equal(40, Score());
            Assert.Equal(TargetFallingState.Falling_Destroyed, target.fallingState);
            // A shot at a fallen target adds nothing.
            FireAt(Body(0));
            Assert.Equal(40, Score());
        }

        [Fact]
        public void AHeadshotPaysDoubleAndTwoLostLegsDropATarget()
        {
            OpenRange(LadderEvents.event_Alley_01);
            // The head of target 0 sits at (0, 2, 10). One headshot drops the target and pays 80,
            // twice its 40 health.
            FireAt(Body(0) + new Vector3(0, 1, 0));
            Assert.Equal(80, Score());
            Assert.Equal(1, range.totalHeadshots);
            Assert.False(range.liveTargets[0].isReady);

            // Target 1's left leg sits at (3 - 0.6, 1 - 1.5, 10) = (2.4, -0.5, 10). A limb pays
            // min(damage x 0.35, 25): for 50 damage that is 17.5, cut to 17, and the range allows
            // up to 5% above.
            FireAt(new Vector3(3 - 0.6f, -0.5f, 10));
            int limb = (int)Mathf.Min(GlobalControl.CURRENT_AMMO_DAMAGE * 0.35f, 25);
            Assert.InRange(Score() - 80, limb, (int)(limb * 1.05f));
            // One lost leg (each has health 1) leaves the target up; the second leg drops it.
            Assert.True(range.liveTargets[1].isReady);
            FireAt(new Vector3(3 + 0.6f, -0.5f, 10));
            Assert.False(range.liveTargets[1].isReady);
        }

        [Fact]
        public void AShootingTargetShootsThePlayerAfterItsDelayUnlessItIsShotDownFirst()
        {
            // A shooting target needs both muzzle particle prefabs and a Muzzle_Transform child,
            // which is appended to the target text.
            AddResource("Particles/RangeMuzzles/PS_RedPulse_Fire_1.prefab", "PS_RedPulse_Fire_1 : ParticleSystem");
            AddResource("Particles/RangeMuzzles/PS_Muzzle_Range_Targets.prefab", "PS_Muzzle_Range_Targets : ParticleSystem");
            // playerHealth is static and outlives tests, so it is set to 100 before the run.
            RangeEvent.playerHealth = 100;
            // The replace puts isShootyTarget and a 2 s shootDelay inside TargetHandler's braces
            // for every spawned target.
            OpenRange(LadderEvents.event_Alley_01, target: Target.Replace("targetType=Terrorist}", "targetType=Terrorist; isShootyTarget=True; shootDelay=2}")
                + "Target/TargetStrut/Target/Muzzle_Transform (0, 1, 0)\n");
            // Target 0 is dropped by a headshot before its delay runs out, so only target 1 can
            // shoot.
            FireAt(Body(0) + new Vector3(0, 1, 0));
            Assert.False(range.liveTargets[0].isReady);
            // A hundred frames are 2 s, target 1's shootDelay, so exactly one enemy hit of
            // enemyDamage lands on the player.
            PlayerLoop.Step(100);
            Assert.Equal(100 - RangeEvent.enemyDamage, RangeEvent.playerHealth);
        }

        [Fact]
        public void ARandomRunEndsWhenEveryTargetIsDownWithItsTimeBonusAndZombiesTakeTheirKindsHealth()
        {
            // Layout 03 carries a Zombie1 at Spawn_1 and a Zombie3 at Spawn_2 instead of
            // terrorists.
            AddResource("RangePrefabs/Targets/00_ShootingAlley/Prefab_Targets_ShootingAlley03.prefab", Layout.Replace("Terrorist", "Zombie1").Replace("Spawn_2 (3, 0, 10) : SpawnHandler{targetType=Zombie1", "Spawn_2 (3, 0, 10) : SpawnHandler{targetType=Zombie3"));
            OpenRange(LadderEvents.event_Alley_02);
            Assert.Equal(GameMode.ShootingAlleyRandom, GlobalControl.CURRENTGAMEMODE);
            int shot = 0;
            // Each pass shoots every ready target at its centre; the counter stops the loop after
            // 100 passes if the run never ends.
            while (range.rangeIsActive && shot++ < 100)
                foreach (var target in range.liveTargets.Where(t => t.isReady)) FireAt(target.targetCentre.position);
            PlayerLoop.Step(60);
            var ui = MenuInterface.selfReference.transform;
            int total = int.Parse(ui.Find("RangeUI-Score/Score/ScoreDisplay").GetComponent<SpriteText>().Text);
            float time = float.Parse(ui.Find("RangeUI-Score/Time/TimeDisplay").GetComponent<SpriteText>().Text, System.Globalization.CultureInfo.InvariantCulture);
            // Time bonus = max(0, (targets x 1.5 - seconds) x 125). With 2 targets down in 1.2 s
            // that is (3 - 1.2) x 125 = 225. The shown total less the running score must be within
            // 1 of it.
            float bonus = Mathf.Max(0f, (range.liveTargets.Length * 1.5f - time) * 125f);
            Assert.InRange(total - Score(), (int)bonus - 1, (int)bonus + 1);

            // The weapon bundle is loaded again before the next event, as OpenRange does before
            // opening one.
            GlobalControl.SELFREFERENCE.StartCoroutine(GlobalControl.SELFREFERENCE.LoadStoreWeaponBundle(GlobalControl.weapon_M9));
            MenuInterface.selfReference.NewEvent(2);
            Assert.True(PlayerLoop.StepUntil(() => GlobalControl.CURRENTGAMEMODE == GameMode.ShootingAlleyZombie && range.rangeIsActive, 300));
            // Each zombie's maxDamage comes from its kind (100, 200 or 300), not from the layout's
            // targetHealth.
            var expected = new System.Collections.Generic.Dictionary<TargetType, int> { { TargetType.Zombie1, 100 }, { TargetType.Zombie2, 200 }, { TargetType.Zombie3, 300 } };
            Assert.All(range.liveTargets, t => Assert.Equal(expected[t.targetType], t.maxDamage));
        }

        [Fact]
        public void NewEventMovesToTheNextAlleyEventAndRestartsTheRange()
        {
            AddResource("RangePrefabs/Targets/00_ShootingAlley/Prefab_Targets_ShootingAlley02.prefab", Layout);
            // Starting from event index 0 makes NewEvent advance to event_Alley_02, whose layout
            // 02 is registered above.
            GlobalControl.CURRENTACTIVEEVENTINDEX = 0;
            OpenRange(LadderEvents.event_Alley_01);
            // A hit first gives a non-zero score, so the 0 read after the restart shows the score
            // was reset.
            FireAt(Body(0));
            MenuInterface.selfReference.NewEvent();
            Assert.Same(LadderEvents.event_Alley_02, GlobalControl.CURRENTACTIVEEVENT);
            Assert.True(PlayerLoop.StepUntil(() => GlobalControl.CURRENTGAMEMODE == GameMode.ShootingAlleyRandom && range.rangeIsActive, 300));
            Assert.Equal(0, Score());
            // Only one SpawnedRangeHandler may remain, so the first alley must be gone once the
            // next one is running.
            Assert.Single(Object.FindObjectsOfType(typeof(SpawnedRangeHandler)));
        }

        [Fact]
        public void TheRangeButtonsReloadChangeTheFireModeLaunchAGrenadeAndADragOnTheScreenTurnsTheView()
        {
            AddResource("Ammunition/Ammo_40MMGrenade.prefab", "Ammo_40MMGrenade\nAmmo_40MMGrenade/Slug : Renderer");
            AddResource("Particles/PS_Muzzle_Suppressed.prefab", "PS_Muzzle_Suppressed : ParticleSystem");
            // With fire select enabled and states Semi then Full, one press of the fire-mode
            // button moves Semi to Full.
            OpenRange(LadderEvents.event_Alley_01, weapon: "maxMagCapacity=15; fireMode=Semi; enableFireSelect=True",
                settings: prefab => prefab.fireSelectProps.selectFireStates = new[] { new FireSelectState { fireMode = FireModes.Semi }, new FireSelectState { fireMode = FireModes.Full } });
            FireAt(Body(0));
            FireAt(Body(0));
            // Two FireAt calls take 15 down to 13.
            Assert.Equal(13, RangeGunHandler.ammo);
            Button("FireBackgroundParent/Button_ReloadRing").Press();
            // Forty frames (0.8 s) outlast the 0.3 s RangeReload clip, so the magazine is full
            // again at 15.
            PlayerLoop.Step(40);
            Assert.Equal(15, RangeGunHandler.ammo);

            Button("RSUI_FireMode_Holder/RSUI_FireMode").Press();
            Assert.Equal(FireModes.Full, gun.fireMode);

            // A launcher under the barrel, as its pRail prefab holds it, registers with the gun when it starts.
            Prefabs.Build("M203 : Attachment_BaseLogic{attachmentToLoad=P_M203}, Attachment_GrenadeLauncher\nM203/P_M203 : Animation\nM203/P_M203/Z_Slide/Z_Grenade\nM203/P_M203/Z_EjectionPoint", true)[0].SendMessage("InitAttachment");
            int grenades = gun.grenadeCount;
            Button("FireBackgroundParent/RSUI_Btn_Grenade").Press();
            Assert.Equal(grenades - 1, gun.grenadeCount);

            // The screen style, the one a player has, hides the look pad: a finger dragged on the screen turns the camera.
            Assert.Equal(ControlType.Screen, FirstPersonControls.controlType);
            PlayerLoop.Step(10);
            Transform view = Camera.main.transform;
            // DeltaAngle maps the yaw to -180..180 so the before and after values compare without
            // wrapping.
            float before = Mathf.DeltaAngle(0, view.localEulerAngles.y);
            // One frame of a 50-pixel horizontal drag turns the yaw by 50 x JOYSTICK_SENSITIVITY
            // degrees; with the 0.6 default that is 30 degrees.
            Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(50, 0) } };
            PlayerLoop.Step();
            Assert.Equal(before + 50 * GlobalControl.JOYSTICK_SENSITIVITY, Mathf.DeltaAngle(0, view.localEulerAngles.y), 3);
            // The drag is held for three more frames, and the yaw stops at
            // ClampCameraRotation.horizontalCameraBounds.y.
            PlayerLoop.Step(3);
            Input.touches = new Touch[0];
            Assert.Equal(ClampCameraRotation.horizontalCameraBounds.y, Mathf.DeltaAngle(0, view.localEulerAngles.y), 3);
        }

        [Fact]
        public void ShotsAreSpacedByTheRateOfFireSemiWaitsForReleaseAndBurstsStopAtTheirLimit()
        {
            OpenRange(LadderEvents.event_Alley_01, weapon: "maxMagCapacity=15; fireMode=Full; burstLimit=3");
            // Fire is called directly, skipping the UI, so only the gun's own timing decides
            // whether a round goes.
            gun.Fire();
            Assert.Equal(14, RangeGunHandler.ammo);
            // In Full mode a Fire 10 frames (0.2 s) after the last shot is refused, while one 18
            // frames (0.36 s) after it is taken.
            PlayerLoop.Step(10);
            gun.Fire();
            Assert.Equal(14, RangeGunHandler.ammo);
            PlayerLoop.Step(8);
            gun.Fire();
            Assert.Equal(13, RangeGunHandler.ammo);

            gun.fireMode = FireModes.Semi;
            PlayerLoop.Step(20);
            // In Semi a shot is taken, and the next Fire is refused until HandleRelease comes: 13
            // to 12, then 11 after the release.
            gun.Fire();
            PlayerLoop.Step(20);
            gun.Fire();
            Assert.Equal(12, RangeGunHandler.ammo);
            gun.HandleRelease();
            gun.Fire();
            Assert.Equal(11, RangeGunHandler.ammo);

            gun.fireMode = FireModes.Burst;
            gun.HandleRelease();
            // Five Fire calls in Burst with no release spend only the burstLimit of 3 rounds: 11
            // to 8.
            for (int shot = 0; shot < 5; shot++)
            {
                PlayerLoop.Step(20);
                gun.Fire();
            }
            Assert.Equal(8, RangeGunHandler.ammo);
        }

        /// <summary>Fires and releases, then waits out the rate of fire.</summary>
        void Shoot(int times)
        {
            // Each round is fire, release and 8 frames (0.16 s), so a Semi gun takes every call.
            for (int shot = 0; shot < times; shot++)
            {
                gun.Fire();
                gun.HandleRelease();
                PlayerLoop.Step(8);
            }
        }

        [Fact]
        public void TheLastRoundReloadsTheMagazineAfterItsClipAndTheLowAmmoCallPlaysOnce()
        {
            AddResource("Audio/Radio_Reload.wav", "");
            AddResource("Audio/Radio_Reload2.wav", "");
            OpenRange(LadderEvents.event_Alley_01);
            // lastAnnounce is static; setting it to 0 lets the low-ammo call play.
            AudioHandler.lastAnnounce = 0f;
            // Twelve rounds leave 3 with no call yet.
            Shoot(12);
            Assert.Equal(3, RangeGunHandler.ammo);
            Shoot(1);
            float called = AudioHandler.lastAnnounce;
            // The 13th shot, leaving 2 rounds, makes the call. Shoot then steps 8 frames, so the
            // call's time is 8 frames before now.
            Assert.Equal(Time.time - 8 * PlayerLoop.FrameTime, called, 3);
            // The next shot does not move lastAnnounce, so the call plays only once.
            Shoot(1);
            Assert.Equal(called, AudioHandler.lastAnnounce);
            Shoot(1);
            Assert.Equal(0, RangeGunHandler.ammo);
            // The last round starts a reload by itself; 20 frames (0.4 s) outlast the 0.3 s clip
            // and refill to 15.
            PlayerLoop.Step(20);
            Assert.Equal(15, RangeGunHandler.ammo);
        }

        [Fact]
        public void AnIndividualReloadLoadsARoundAClip()
        {
            // An individual reload plays RangeReload1 to RangeReload3, 0.1 s each, one clip per
            // round.
            OpenRange(LadderEvents.event_Alley_01, weapon: "maxMagCapacity=15; fireMode=Semi; reloadStyle=Individual", clips: "Fire=0.1;RangeReload1=0.1;RangeReload2=0.1;RangeReload3=0.1");
            Shoot(3);
            gun.ReloadButtonTap();
            // The list starts from the count before reloading and records a value only when it
            // changes, so each loaded round shows once: 12, 13, 14, 15.
            var counts = new System.Collections.Generic.List<int> { RangeGunHandler.ammo };
            for (int frame = 0; frame < 60; frame++)
            {
                PlayerLoop.Step();
                if (RangeGunHandler.ammo != counts.Last()) counts.Add(RangeGunHandler.ammo);
            }
            Assert.Equal(new[] { 12, 13, 14, 15 }, counts);
        }

        [Fact]
        public void DestructiblesBreakExtrasGoOutAndAGrenadeHitsEachColliderInItsBlastOnce()
        {
            OpenRange(LadderEvents.event_Alley_01);
            var bottle = GameObject.Find("Bottle").GetComponent<DestructableHandler>();
            FireAt(bottle.transform.position);
            // The bottle starts at 100 health and one round takes off CURRENT_AMMO_DAMAGE.
            Assert.Equal(100 - GlobalControl.CURRENT_AMMO_DAMAGE, bottle.health);
            while (bottle.health >= 1) FireAt(bottle.transform.position);
            // Once its health drops below 1 the bottle's collider is switched off.
            Assert.False(bottle.GetComponent<Collider>().enabled);

            var lamp = GameObject.Find("Lamp");
            FireAt(lamp.transform.position);
            // The lamp goes out only on its second hit, as hitsBeforeDisable=2.
            Assert.True(lamp.activeSelf);
            FireAt(lamp.transform.position);
            Assert.False(lamp.activeSelf);

            // The launcher's projectile, as the grenade launcher fires it.
            Camera.main.transform.LookAt(Body(0));
            // The grenade is placed at the camera, which faces target 0, and has a Renderer, a
            // Rigidbody and GrenadeLogic.
            var grenade = new GameObject("Grenade");
            grenade.transform.position = Camera.main.transform.position;
            grenade.AddComponent<Renderer>();
            grenade.AddComponent<Rigidbody>();
            grenade.AddComponent<GrenadeLogic>();
            PlayerLoop.Step(60);
            // After 60 frames (1.2 s) both targets are down, and the score is 80, 40 each, though
            // each target has several colliders in the blast.
            Assert.Equal(80, Score());
            Assert.False(range.liveTargets[0].isReady);
            Assert.False(range.liveTargets[1].isReady);
        }

        [Fact]
        public void APaperTargetTakesDecalsByCalibreAndItsDistanceButtonsStepAndWrap()
        {
            string clamp = @"
Target_Clamp : TargetHandler{targetType=Clamp; isPaperTarget=True}, PaperTargetHandler, Animation[PopUp=0.1;TakeHit=0.1;PopDown=0.1]
Target_Clamp/TargetStrut/Target (0, 1, 0) @Target : BoxCollider
Target_Clamp/ClothTarget (0, 1, 0.6) @PaperTarget : BoxCollider, Cloth
Target_Clamp/Decal1
Target_Clamp/Decal2
Target_Clamp/Static";
            AddResource("RangeTargets/Target_Clamp.prefab", clamp);
            var asset = (GameObject)Resources.Load("RangeTargets/Target_Clamp");
            var paper = asset.GetComponent<PaperTargetHandler>();
            // The clamp's PaperTargetHandler is linked on the asset before it spawns; its cloth
            // gets one vertex at the origin with a backward normal.
            paper.intCloth = asset.transform.Find("ClothTarget").GetComponent<Cloth>();
            paper.intCloth.vertices = new[] { Vector3.zero };
            paper.intCloth.normals = new[] { Vector3.back };
            paper.decals = new[] { asset.transform.Find("Decal1"), asset.transform.Find("Decal2") };
            paper.nonPaperTarget = asset.transform.Find("Static").gameObject;
            // The clamp spawns at z = -5, behind the camera at (0, 1, 0), so the camera is turned
            // 180 degrees to face it.
            OpenRange(LadderEvents.event_Alley_01, "Layout\nLayout/SPAWNPOINT_StaticRangeCamera (0, 1, 0) : Camera\nLayout/Spawn_1 (0, 0, -5) : SpawnHandler{targetType=Clamp}");
            var target = GameObject.Find("Target_Clamp(Clone)");
            Camera.main.transform.rotation = Quaternion.Euler(0, 180, 0);
            FireAt(target.transform.position + new Vector3(0, 1, 0));
            // The decal scale grows 0.1 per millimetre of calibre above 9: a 9 mm round gives 1.0
            // and an 11 mm round 1.2.
            float scale = 1 + (GlobalControl.weapon_M9.characteristics.ammunition.diameter - 9) * 0.1f;
            Assert.Equal(scale, GameObject.Find("Decal1").transform.localScale.x, 4);

            var ui = MenuInterface.selfReference.transform;
            var up = ui.Find("RangeUI-SimpleRange/Target_Distance/Distance_Target_Up_SR").GetComponent<UIButton>();
            var down = ui.Find("RangeUI-SimpleRange/Target_Distance/Distance_Target_Down_SR").GetComponent<UIButton>();
            var text = ui.Find("RangeUI-SimpleRange/Target_Distance/Distance_Target_Text_SR").GetComponent<SpriteText>();
            // Up steps the clamp from 5 m to 10 m; the 200 frames (4 s) let it travel to z = -10.
            up.Press();
            PlayerLoop.Step(200);
            Assert.Equal("10m", text.Text);
            Assert.Equal(-10f, target.transform.position.z, 1);
            // Down twice goes from 10 m to 5 m, then wraps from 5 m to 35 m.
            down.Press();
            down.Press();
            PlayerLoop.Step(400);
            Assert.Equal("35m", text.Text);
            Assert.Equal(-35f, target.transform.position.z, 1);
            // Up from 35 m wraps to 5 m, and the label changes within 5 frames, before the clamp
            // has moved back.
            up.Press();
            PlayerLoop.Step(5);
            Assert.Equal("5m", text.Text);
        }

        [Fact]
        public void AimAssistTurnsTowardAReadyTargetNearTheCentreUnlessTurnedOff()
        {
            OpenRange(LadderEvents.event_Alley_01);
            Vector3 centre = range.liveTargets[0].targetCentre.position;
            // Aiming 0.15 m to the side of a centre 10 m away starts the camera about 0.86 degrees
            // off.
            Camera.main.transform.LookAt(centre + new Vector3(0.15f, 0, 0));
            float before = Vector3.Angle(Camera.main.transform.forward, centre - Camera.main.transform.position);
            PlayerLoop.Step(30);
            // Thirty frames of aim assist must close more than half of that starting angle.
            Assert.True(Vector3.Angle(Camera.main.transform.forward, centre - Camera.main.transform.position) < before / 2);
        }

        [Fact]
        public void AimAssistStaysStillWhenTheSettingIsOff()
        {
            // AIMASSISTENABLED is static, so the finally block turns it back on for later tests.
            GlobalControl.AIMASSISTENABLED = false;
            try
            {
                OpenRange(LadderEvents.event_Alley_01);
                Vector3 centre = range.liveTargets[0].targetCentre.position;
                Camera.main.transform.LookAt(centre + new Vector3(0.15f, 0, 0));
                Quaternion aim = Camera.main.transform.rotation;
                PlayerLoop.Step(30);
                // The rotation must stay exactly the same, with no turn at all.
                Assert.True(aim == Camera.main.transform.rotation);
            }
            finally
            {
                GlobalControl.AIMASSISTENABLED = true;
            }
        }

        [Fact]
        public void TheRangeWeaponsOwnInitOpensItsEjectionCover()
        {
            // The extra component is added to the weapon prefab, and the gun parts add an ejection
            // cover, its 45-degree end pose, a bolt and a lever.
            OpenRange(LadderEvents.event_Alley_01, weaponComponents: ", Range_STENMKIISInit",
                gunParts: "M9/Z_Weapon/Z_EjectionCover\nM9/Z_Weapon/Z_EjectionCoverMaxRot <0, 0, 45>\nM9/Z_Weapon/Z_Bolt\nM9/Z_Weapon/Z_Lever");
            // After the weapon starts, the bolt is gone and the cover has turned to the z angle of
            // Z_EjectionCoverMaxRot.
            Assert.Null(GameObject.Find("Z_Bolt"));
            Assert.Equal(GameObject.Find("Z_EjectionCoverMaxRot").transform.eulerAngles.z, GameObject.Find("Z_EjectionCover").transform.eulerAngles.z, 2);
        }

        [Fact]
        public void AZombiesLostPieceClearsItsOwnSlot()
        {
            OpenRange(LadderEvents.event_Alley_03, Layout.Replace("Terrorist", "Zombie1"));
            TargetHandler zombie = range.liveTargets[0];
            // A zombie lists three destructibles: its head and two legs.
            Assert.Equal(3, zombie.zombieDestructibles.length);
            var leg = zombie.transform.Find("TargetStrut/Target/LegL").GetComponent<DestructableHandler>();
            // The IList cast lets IndexOf find the leg's slot in zombieDestructibles.
            int slot = ((System.Collections.IList)zombie.zombieDestructibles).IndexOf(leg);
            FireAt(leg.transform.position);
            // Four hundred frames are 8 s for the lost leg to be destroyed.
            PlayerLoop.Step(400);
            // Unity's overloaded == reports a destroyed object as null, which Assert.Null would
            // not see.
            Assert.True(leg == null);
            Assert.Null(zombie.zombieDestructibles[slot]);
            // Only the leg's own slot is cleared; the other two entries remain.
            Assert.Equal(2, Enumerable.Range(0, 3).Count(i => zombie.zombieDestructibles[i] != null));
        }
    }

    /// <summary>The range's rules that stand outside a run: best scores and times, the player's own sounds.</summary>
    public class RangeRuleTests : EngineTest
    {
        [Fact]
        public void ThePlayersRunningSoundLoopsAndAVaultPlaysOnce()
        {
            // The player's sounds are checked in ActionRange mode.
            GlobalControl.CURRENTGAMEMODE = GameMode.ActionRange;
            var player = new GameObject("Player");
            player.AddComponent<PlayerAnimationEventHandler>();
            // A looping request sets the player source to loop the RunningLoop clip; a one-shot
            // request then replaces it with Vaulting and turns looping off.
            player.SendMessage("RequestLoopingSound", PlayerSounds.Running);
            Assert.True(AudioHandler.audioSourcePlayer.loop);
            Assert.Equal("RunningLoop", AudioHandler.audioSourcePlayer.clip.name);
            player.SendMessage("RequestSound", PlayerSounds.Vaulting);
            Assert.False(AudioHandler.audioSourcePlayer.loop);
            Assert.Equal("Vaulting", AudioHandler.audioSourcePlayer.clip.name);
        }

        [Fact]
        public void ABestScoreIsKeptWhenHigherAndABestTimeWhenLower()
        {
            var menu = StartToMenu();
            GlobalControl.SELFREFERENCE.SetActiveWeapon(GlobalControl.weapon_M9);
            GlobalControl.CURRENTACTIVEEVENT = LadderEvents.event_Alley_02;
            // Best values are keyed by event suffix, weapon ID and the event's randomIndex, under
            // the RangeScore and RangeTime prefixes in ObscuredPrefs.
            string key = "_02_W_" + GlobalControl.weapon_M9.weaponID + "_R_" + LadderEvents.event_Alley_02.randomIndex;
            var prevScore = menu.transform.Find("RangeUI-Score/Score/PrevScoreDisplay").GetComponent<SpriteText>();
            var prevTime = menu.transform.Find("RangeUI-Score/Time/PrevTimeDisplay").GetComponent<SpriteText>();

            // The first result is stored as it stands, and the previous-score label stays empty.
            menu.ShowScore(500, 20f);
            Assert.Equal(500, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("RangeScore" + key));
            Assert.Equal(20f, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("RangeTime" + key));
            Assert.Equal(string.Empty, prevScore.Text);

            // A lower score and a slower time keep 500 and 20 s; the labels show this run against
            // the best, -100 and +5.00s.
            menu.ShowScore(400, 25f);
            Assert.Equal(500, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("RangeScore" + key));
            Assert.Equal(20f, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("RangeTime" + key));
            Assert.Equal("-100", prevScore.Text);
            Assert.Equal("+5.00s", prevTime.Text);

            // A higher score and a faster time replace both bests, and the labels show +100 and
            // -5.00s.
            menu.ShowScore(600, 15f);
            Assert.Equal(600, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("RangeScore" + key));
            Assert.Equal(15f, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("RangeTime" + key));
            Assert.Equal("+100", prevScore.Text);
            Assert.Equal("-5.00s", prevTime.Text);
        }
    }
}
