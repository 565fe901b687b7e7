using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The shooting alley, opened from the menu as its event button opens it: the range, its target layout, the
    /// targets, the first person controls and the range weapon as their prefabs would hold them; fired through
    /// RangeGunHandler.Fire as the fire button fires.</summary>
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

        SpawnedRangeHandler range;
        RangeGunHandler gun;

        /// <summary>Reaches the menu with the M9 chosen and opens the alley event given.</summary>
        void OpenRange(LadderEvent rangeEvent, string layout = Layout, string target = Target)
        {
            AddResource("RangePrefabs/Prefab_ShootingAlley.prefab", "Prefab_ShootingAlley : SpawnedRangeHandler");
            AddResource("RangeTextures/Materials/Alley_Dif.mat", "");
            AddResource("RangePrefabs/Targets/00_ShootingAlley/Prefab_Targets_ShootingAlley" + rangeEvent.eventRange + ".prefab", layout);
            AddResource("RangeTargets/Target_Default_Terry.prefab", target);
            foreach (string zombie in new[] { "1", "2", "3" })
                AddResource("RangeTargets/Target_Default_Zombie_" + zombie + ".prefab", target.Replace("targetType=Terrorist", "targetType=Zombie" + zombie));
            AddResource("Interface/FirstPersonControls.prefab", @"
FirstPersonControls
FirstPersonControls/First Person Controls/Player : FirstPersonControls, AimAssist
FirstPersonControls/First Person Controls/Player/Main Camera @MainCamera : Camera
FirstPersonControls/First Person Controls/Player/Reticle");
            AddResource("RangeWeapons/RangeWeapon_M9.prefab", @"
RangeWeapon_M9 @Gun : RangeGunHandler{maxMagCapacity=15; fireMode=Semi}, Camera, AudioSource
RangeWeapon_M9/ParentPivot/Unsighted_Pivot
RangeWeapon_M9/ParentPivot/Sighted_Pivot");
            AddResource("Bundles/Weapon_M9_Store.bytes", "M9 : Animation[Fire=0.1;RangeReload=0.3]\nM9/Z_Weapon/Up_Scope\nM9/Z_Weapon/A_Stock\nM9/Z_Weapon/A_Barrel");
            AddResource("Guns/00_Free/M9_Animations/Fire_copy.anim", "0.1");
            AddResource("Guns/00_Free/M9_Animations/RangeReload_copy.anim", "0.3");
            foreach (string name in new[] { "Terry", "Zombie_1", "Zombie_2", "Zombie_3" })
            {
                // The pieces report to their target, as the prefab links them.
                var asset = (GameObject)Resources.Load("RangeTargets/Target_Default_" + name);
                asset.GetComponent<TargetHandler>().targetCentre = asset.transform.Find("TargetStrut/Target");
                asset.GetComponent<TargetHandler>().mainCollider = asset.transform.Find("TargetStrut/Target").GetComponent<BoxCollider>();
                foreach (var piece in asset.GetComponentsInChildren<DestructableHandler>()) piece.target = asset.GetComponent<TargetHandler>();
            }
            Levels.PlaceLoadedLevels();
            Application.LoadLevel("Init");
            Assert.True(PlayerLoop.StepUntil(() => MenuInterface.selfReference && MenuInterface.selfReference.gameIsReady && !GlobalControl.isLoading, 600));
            GlobalControl.SELFREFERENCE.SetActiveWeapon(GlobalControl.weapon_M9);
            GlobalControl.SELFREFERENCE.StartCoroutine(GlobalControl.SELFREFERENCE.LoadStoreWeaponBundle(GlobalControl.weapon_M9));
            MenuInterface.selfReference.OpenRange(rangeEvent);
            Assert.True(PlayerLoop.StepUntil(() => GlobalControl.CURRENTRANGEHANDLER && GlobalControl.CURRENTRANGEHANDLER.rangeIsActive, 300));
            range = GlobalControl.CURRENTRANGEHANDLER;
            gun = GlobalControl.CURRENTGUNHANDLER;
            PlayerLoop.Step(20);
        }

        /// <summary>Turns the player's camera to the point and fires once, as a press of the fire button does.</summary>
        void FireAt(Vector3 point)
        {
            Camera.main.transform.LookAt(point);
            gun.Fire();
            gun.HandleRelease();
            PlayerLoop.Step(30);
        }

        /// <summary>The running score, as the range shows it.</summary>
        static int Score()
        {
            return int.Parse(Label("RangeTopUIPanel/TabbackgroundParentLeft/ScoreCountLabel"), System.Globalization.NumberStyles.AllowThousands);
        }

        /// <summary>The text of a label of the range's UI.</summary>
        static string Label(string path)
        {
            return MenuInterface.selfReference.transform.Find("RangeUI-Started/" + path).GetComponent<SpriteText>().Text;
        }

        static Vector3 Body(int target) { return new Vector3(3 * target, 1, 10); }

        [Fact]
        public void AShotSpendsARoundAndScoresOnTheTargetUntilItFalls()
        {
            OpenRange(LadderEvents.event_Alley_01);
            TargetHandler target = range.liveTargets[0];
            Assert.True(target.isReady);
            FireAt(Body(0));
            Assert.Equal(14, RangeGunHandler.ammo);
            Assert.Equal("14", Label("RangeTopUIPanel/TabbackgroundParentRight/AmmoCountLabel"));
            Assert.InRange(Score(), (int)gun.bulletDamage, (int)(gun.bulletDamage * 1.05f));

            while (target.isReady) FireAt(Body(0));
            Assert.Equal(40, Score());
            Assert.Equal(TargetFallingState.Falling_Destroyed, target.fallingState);
            FireAt(Body(0));
            Assert.Equal(40, Score());
        }

        [Fact]
        public void AHeadshotPaysDoubleAndTwoLostLegsDropATarget()
        {
            OpenRange(LadderEvents.event_Alley_01);
            FireAt(Body(0) + new Vector3(0, 1, 0));
            Assert.Equal(80, Score());
            Assert.Equal(1, range.totalHeadshots);
            Assert.False(range.liveTargets[0].isReady);

            FireAt(new Vector3(3 - 0.6f, -0.5f, 10));
            int limb = (int)Mathf.Min(GlobalControl.CURRENT_AMMO_DAMAGE * 0.35f, 25);
            Assert.InRange(Score() - 80, limb, (int)(limb * 1.05f));
            Assert.True(range.liveTargets[1].isReady);
            FireAt(new Vector3(3 + 0.6f, -0.5f, 10));
            Assert.False(range.liveTargets[1].isReady);
        }

        [Fact]
        public void ARandomRunEndsWhenEveryTargetIsDownWithItsTimeBonusAndZombiesTakeTheirKindsHealth()
        {
            AddResource("RangePrefabs/Targets/00_ShootingAlley/Prefab_Targets_ShootingAlley03.prefab", Layout.Replace("Terrorist", "Zombie1").Replace("Spawn_2 (3, 0, 10) : SpawnHandler{targetType=Zombie1", "Spawn_2 (3, 0, 10) : SpawnHandler{targetType=Zombie3"));
            OpenRange(LadderEvents.event_Alley_02);
            Assert.Equal(GameMode.ShootingAlleyRandom, GlobalControl.CURRENTGAMEMODE);
            int shot = 0;
            while (range.rangeIsActive && shot++ < 100)
                foreach (var target in range.liveTargets.Where(t => t.isReady)) FireAt(target.targetCentre.position);
            PlayerLoop.Step(60);
            var ui = MenuInterface.selfReference.transform;
            int total = int.Parse(ui.Find("RangeUI-Score/Score/ScoreDisplay").GetComponent<SpriteText>().Text);
            float time = float.Parse(ui.Find("RangeUI-Score/Time/TimeDisplay").GetComponent<SpriteText>().Text, System.Globalization.CultureInfo.InvariantCulture);
            float bonus = Mathf.Max(0f, (range.liveTargets.Length * 1.5f - time) * 125f);
            Assert.InRange(total - Score(), (int)bonus - 1, (int)bonus + 1);

            GlobalControl.SELFREFERENCE.StartCoroutine(GlobalControl.SELFREFERENCE.LoadStoreWeaponBundle(GlobalControl.weapon_M9));
            MenuInterface.selfReference.NewEvent(2);
            Assert.True(PlayerLoop.StepUntil(() => GlobalControl.CURRENTGAMEMODE == GameMode.ShootingAlleyZombie && range.rangeIsActive, 300));
            var expected = new System.Collections.Generic.Dictionary<TargetType, int> { { TargetType.Zombie1, 100 }, { TargetType.Zombie2, 200 }, { TargetType.Zombie3, 300 } };
            Assert.All(range.liveTargets, t => Assert.Equal(expected[t.targetType], t.maxDamage));
        }

        [Fact]
        public void NewEventMovesToTheNextAlleyEventAndRestartsTheRange()
        {
            AddResource("RangePrefabs/Targets/00_ShootingAlley/Prefab_Targets_ShootingAlley02.prefab", Layout);
            GlobalControl.CURRENTACTIVEEVENTINDEX = 0;
            OpenRange(LadderEvents.event_Alley_01);
            FireAt(Body(0));
            MenuInterface.selfReference.NewEvent();
            Assert.Same(LadderEvents.event_Alley_02, GlobalControl.CURRENTACTIVEEVENT);
            Assert.True(PlayerLoop.StepUntil(() => GlobalControl.CURRENTGAMEMODE == GameMode.ShootingAlleyRandom && range.rangeIsActive, 300));
            Assert.Equal(0, Score());
            Assert.Single(Object.FindObjectsOfType(typeof(SpawnedRangeHandler)));
        }
    }

    /// <summary>The range's best scores and times, as the score screen keeps them.</summary>
    public class RangeScoreTests : EngineTest
    {
        [Fact]
        public void ABestScoreIsKeptWhenHigherAndABestTimeWhenLower()
        {
            Levels.PlaceLoadedLevels();
            Application.LoadLevel("Init");
            Assert.True(PlayerLoop.StepUntil(() => MenuInterface.selfReference && MenuInterface.selfReference.gameIsReady && !GlobalControl.isLoading, 600));
            var menu = MenuInterface.selfReference;
            GlobalControl.SELFREFERENCE.SetActiveWeapon(GlobalControl.weapon_M9);
            GlobalControl.CURRENTACTIVEEVENT = LadderEvents.event_Alley_02;
            string key = "_02_W_" + GlobalControl.weapon_M9.weaponID + "_R_" + LadderEvents.event_Alley_02.randomIndex;
            var prevScore = menu.transform.Find("RangeUI-Score/Score/PrevScoreDisplay").GetComponent<SpriteText>();
            var prevTime = menu.transform.Find("RangeUI-Score/Time/PrevTimeDisplay").GetComponent<SpriteText>();

            menu.ShowScore(500, 20f);
            Assert.Equal(500, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("RangeScore" + key));
            Assert.Equal(20f, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("RangeTime" + key));
            Assert.Equal(string.Empty, prevScore.Text);

            menu.ShowScore(400, 25f);
            Assert.Equal(500, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("RangeScore" + key));
            Assert.Equal(20f, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("RangeTime" + key));
            Assert.Equal("-100", prevScore.Text);
            Assert.Equal("+5.00s", prevTime.Text);

            menu.ShowScore(600, 15f);
            Assert.Equal(600, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("RangeScore" + key));
            Assert.Equal(15f, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("RangeTime" + key));
            Assert.Equal("+100", prevScore.Text);
            Assert.Equal("-5.00s", prevTime.Text);
        }
    }
}
