/*
 * Drives guns in the simulator through the upgrade mode's calls to check attachments, native
 * parts, camouflage, mount upgrades, training bonuses and saved configurations. Each test first
 * registers text prefabs with AddResource, then loads a gun from a rail layout string, then
 * reaches its SimGUIFunctions component, which the shared gui field holds. Most tests pick a
 * target with SetAttachmentIndex or SetUpgradeAttachmentIndex before calling AttachmentChosen or
 * UpgradeChosen, and read the results back from the StorageManager's weaponConfig and
 * GlobalControl's per-weapon arrays. Shared static state is put back in finally blocks so later
 * tests see the original values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Attachments, camouflage and upgrades on a gun in the simulator, chosen as the upgrade mode's UI chooses
    /// them; the attachment wrappers and meshes as the pRail prefabs would hold them.</summary>
    public class AttachmentTests : SimulatorTest
    {
        // The PP-2000's rails as its default configuration names them, its native magazine levels and its muzzle.
        const string PP2000 = @"
M9/Z_Weapon/A_Stock (0, 0, -2)
M9/Z_Weapon/A_Barrel (0, 0, 2)
M9/Z_Weapon/A_PRail_Up (0, 0.6, 0)
M9/Z_Weapon/DetachableItem_Light (0, -0.6, 1)
M9/Z_Weapon/DetachableItem_Light/Z_DetachableItem_Light
M9/Z_Weapon/Z_MagazineRoot/Z_Magazine/M_Magazine0 : Renderer
M9/Z_Weapon/Z_MagazineRoot/Z_Magazine/M_Magazine1 : Renderer
M9/Z_Weapon/Z_MagazineRoot/Z_Magazine/M_Magazine2 : Renderer
M9/Z_Weapon/PS_Muzzle (0, 0, 2.5)
";

        /// <summary>
        /// The loaded gun's SimGUIFunctions component; each test sets it after its own Load, either
        /// directly or through LoadPP2000.
        /// </summary>
        SimGUIFunctions gui;

        /// <summary>The PP-2000 in the simulator with its native folding stock.</summary>
        void LoadPP2000()
        {
            // The stock prefabs are registered before Load, and the swipe test finds the stock's
            // collider straight after this helper without choosing anything, so the native stock
            // must resolve while the gun is built.
            AddResource("pRail/A_PP2000_Stock.prefab", @"
A_PP2000_Stock : Attachment_BaseLogic{attachmentConnectionType=Stock; attachmentToLoad=P_PP2000_Stock}
A_PP2000_Stock/C_Stock (0, 0, -0.5) @AttachmentCollider : BoxCollider, Attachment_StockLogic{stockType=Animated; foldDirection=Left}");
            // The Fold clip and the Z_Hinge child give the stock something to fold; the swipe
            // tests aim at Z_Hinge/C_Attachment on this hierarchy.
            AddResource("pRail/P_PP2000_Stock.prefab", "P_PP2000_Stock : Animation[Fold=0.2]\nP_PP2000_Stock/Z_StockRoot/Z_Hinge");
            Load(GlobalControl.weapon_PP2000, PP2000, PistolClips);
            gui = weapon.GetComponent<SimGUIFunctions>();
        }

        /// <summary>
        /// Goes through the menu's attach mode and a tap on the rail, as a player would, instead of
        /// calling SetAttachmentIndex directly as the other tests do.
        /// </summary>
        [Fact]
        public void AScopeAttachedToARailCountsAndComesOffAgain()
        {
            AddResource("pRail/A_P_ACOG.prefab", "A_P_ACOG : Attachment_BaseLogic{attachmentToLoad=P_ACOG}");
            AddResource("pRail/P_ACOG.prefab", "P_ACOG\nP_ACOG/M_Lens_Range");
            LoadPP2000();
            int id = GlobalControl.weapon_PP2000.weaponID;
            var config = GlobalControl.SELFREFERENCE.GetComponent<StorageManager>().weaponConfig;

            MenuInterface.selfReference.HandleSimInterface(ModMode.Attach);
            // Two frames let the attach mode come up before the rail is tapped.
            PlayerLoop.Step(2);
            Tap("A_PRail_Up");
            gui.AttachmentChosen(GlobalControl.attachment_ACOG);
            // The mounted copy is named from the prefab's clone name with the rail's name
            // appended, so the path also shows which rail holds it.
            Assert.NotNull(GameObject.Find("A_PRail_Up/A_P_ACOG(Clone)A_PRail_Up"));
            // Index 3 is the slot the saved configuration keeps for the PP-2000's upper rail, and
            // it stores the attachment's short name.
            Assert.Equal("ACOG", config.railAttachmentNames[3]);
            Assert.Contains(GlobalControl.attachment_ACOG, GlobalControl.CURRENTATTACHMENTS.Cast<Attachment>());
            Assert.Same(GlobalControl.attachment_ACOG, GlobalControl.ACTIVESCOPE);
            // The gun's scope accuracy bonus is read by weapon ID; the expected total is written
            // as 5 + 4 * 3, giving 17, and it must drop back to 0 once the scope comes off.
            Assert.Equal(5 + 4 * 3, GlobalControl.SCOPEACCURACYBONUS[id]);

            gui.AttachmentChosen(GlobalControl.attachment_None);
            // Unity destroys objects only at the end of a frame, so a step is needed before the
            // removed scope can be missing from GameObject.Find.
            PlayerLoop.Step();
            Assert.Null(GameObject.Find("A_PRail_Up/A_P_ACOG(Clone)A_PRail_Up"));
            Assert.Null(config.railAttachmentNames[3]);
            Assert.Empty(GlobalControl.CURRENTATTACHMENTS.Cast<Attachment>());
            Assert.Null(GlobalControl.ACTIVESCOPE);
            Assert.Equal(0, GlobalControl.SCOPEACCURACYBONUS[id]);
        }

        [Fact]
        public void ANativeMagazineLevelSwitchesTheMeshAndCapacityAndASuppressorQuietsTheGun()
        {
            // A native magazine level loads no mesh of its own; the gun's existing M_Magazine
            // renderers are switched instead.
            AddResource("pRail/A_M_NativeMag8.prefab", "A_M_NativeMag8 : Attachment_BaseLogic{attachmentConnectionType=Magazine; loadMesh=False}, Attachment_MagazineLogic{myMagazineCapacity=8; isNativeMag=True}");
            AddResource("pRail/A_B_SMGSuppressor.prefab", "A_B_SMGSuppressor : Attachment_BaseLogic{attachmentConnectionType=Barrel; attachmentToLoad=P_SMGSuppressor}, Attachment_Suppressor");
            AddResource("pRail/P_SMGSuppressor.prefab", "P_SMGSuppressor");
            LoadPP2000();
            // The magazine's slot is chosen by passing the Z_Magazine object itself.
            gui.SetAttachmentIndex(GameObject.Find("Z_Magazine"));
            gui.AttachmentChosen(GlobalControl.attachment_NativeMag8);
            // Choosing this level hides the M_Magazine0 renderer and shows M_Magazine1.
            Assert.False(GameObject.Find("M_Magazine0").GetComponent<Renderer>().enabled);
            Assert.True(GameObject.Find("M_Magazine1").GetComponent<Renderer>().enabled);
            // The weapon's capacity and the stored new capacity for the PP-2000 must agree, and
            // the test expects 28 for both.
            Assert.Equal(28, weapon.magazineCapacity);
            Assert.Equal(28, GlobalControl.NEWMAGAZINECAPACITY[GlobalControl.weapon_PP2000.weaponID]);

            gui.SetAttachmentIndex(GameObject.Find("A_Barrel"));
            // Logged captures what the action writes to the log, so the suppressor's effect is
            // checked through its log line and through the suppressed fire sound it installs.
            Assert.Contains("Weapon suppressed, True", Logged(() => gui.AttachmentChosen(GlobalControl.attachment_SMGSuppressor)));
            Assert.StartsWith("Supressor_", weapon.fireSounds.suppressed.name);
            // Choosing None on the barrel must log the gun as unsuppressed again.
            Assert.Contains("Weapon suppressed, False", Logged(() => gui.AttachmentChosen(GlobalControl.attachment_None)));
        }

        [Fact]
        public void ABarrelExtensionShowsItsLevelMovesTheMuzzleAndIsStored()
        {
            // Gives the Galil a stock prefab that loads no mesh, so only the barrel extension
            // levels matter in this test.
            AddResource("pRail/A_GalilSlide_STOCK.prefab", "A_GalilSlide_STOCK : Attachment_BaseLogic{attachmentConnectionType=Stock; loadMesh=False}");
            // Builds three extension levels under A_BarrelExtensions, each with an end point 0.3
            // further forward: level n ends at local z 0.3 × n.
            string levels = string.Concat(Enumerable.Range(1, 3).Select(n =>
                "M9/Z_Weapon/A_BarrelExtensions/A_Barrel" + n + "/Z_BarrelEnd" + n + " (0, 0, " + (0.3f * n) + ")\nM9/Z_Weapon/A_BarrelExtensions/A_Barrel" + n + "/M_Barrel" + n + "\n"));
            // Reuses the PP-2000 layout with the light item swapped for a lower rail, then adds
            // the extension root at z = 2 and the three levels.
            Load(GlobalControl.weapon_GalilAce, PP2000.Replace("DetachableItem_Light", "A_PRail_Down") + "M9/Z_Weapon/A_BarrelExtensions (0, 0, 2)\n" + levels, PistolClips);
            gui = weapon.GetComponent<SimGUIFunctions>();
            var config = GlobalControl.SELFREFERENCE.GetComponent<StorageManager>().weaponConfig;
            // After loading, level 2 is the one showing, and the muzzle sits at its end: 2 + 0.3 ×
            // 2 = 2.6.
            Assert.True(GameObject.Find("A_Barrel2").activeSelf);
            Assert.Equal(2.6f, GameObject.Find("PS_Muzzle").transform.position.z, 3);

            gui.SetAttachmentIndex(GameObject.Find("A_Barrel"));
            gui.AttachmentChosen(GlobalControl.attachment_BarrelExtension3);
            Assert.True(GameObject.Find("A_Barrel3").activeSelf);
            // GameObject.Find skips inactive objects, so null here means level 2 was hidden when
            // level 3 was shown.
            Assert.Null(GameObject.Find("A_Barrel2"));
            // The muzzle moves to the end of level 3: 2 + 0.3 × 3 = 2.9, compared to three decimal
            // places.
            Assert.Equal(2.9f, GameObject.Find("PS_Muzzle").transform.position.z, 3);
            // The chosen level is stored as a custom component string rather than as a rail
            // attachment name.
            Assert.Equal("BarrelLevel3", config.customComponents[0]);
        }

        [Fact]
        public void ANativePartThatNeedsResourceLoadingComesFromItsGunsFolder()
        {
            // Native parts marked requiresResourceLoading are looked up under Guns/ and the gun's
            // packPath, not under pRail.
            string folder = "Guns/" + GlobalControl.weapon_MP7A1.packPath + "/";
            AddResource(folder + "A_MP7A1_Foregrip.prefab", "A_MP7A1_Foregrip : Attachment_BaseLogic{attachmentConnectionType=Native; requiresResourceLoading=True; attachmentToLoad=P_MP7A1_Foregrip}");
            AddResource(folder + "P_MP7A1_Foregrip.prefab", "P_MP7A1_Foregrip");
            // The MP7A1's stock still comes from pRail and loads no mesh.
            AddResource("pRail/A_MP7A1_STOCK.prefab", "A_MP7A1_STOCK : Attachment_BaseLogic{attachmentConnectionType=Stock; loadMesh=False}");
            Load(GlobalControl.weapon_MP7A1, PP2000.Replace("DetachableItem_Light", "A_PRail_Left"), PistolClips);
            // The foregrip's mesh must be built under its attachment during Load, with no
            // attachment chosen by the test.
            Assert.NotNull(GameObject.Find("A_MP7A1_Foregrip(Clone)/P_MP7A1_Foregrip"));
        }

        /// <summary>A swipe along the barrel on the collider named, by the distance given (toward the muzzle if positive).</summary>
        void Swipe(string collider, float along, float up = 0f)
        {
            // Starts half the distance back from the collider's face and ends half the distance
            // past it, so the swipe is centred on the face; along = 0.3 runs from 0.15 behind to
            // 0.15 ahead.
            Vector3 start = Face(collider) - new Vector3(0, up / 2, along / 2);
            Finger(start, 2);
            Finger(start + new Vector3(0, up, along));
            Lift(30);
        }

        [Fact]
        public void SwipingTheNativeStockFoldsItAndBackAndTheConfigMarksItDeployed()
        {
            LoadPP2000();
            var config = GlobalControl.SELFREFERENCE.GetComponent<StorageManager>().weaponConfig;
            // The leading "!" marks the stock as deployed in the config; straight after loading
            // the PP-2000 it is already marked that way.
            Assert.Equal("!A_PP2000_Stock", config.nativeStock);
            // A swipe toward the butt on an already deployed stock leaves the stored state
            // unchanged.
            Swipe("Z_Hinge/C_Attachment", -0.3f);
            Assert.Equal("!A_PP2000_Stock", config.nativeStock);
            Swipe("Z_Hinge/C_Attachment", 0.3f);
            // A swipe toward the muzzle folds the stock: the "!" is dropped and the stock's
            // isDeployed flag is cleared.
            Assert.Equal("A_PP2000_Stock", config.nativeStock);
            Assert.False(GameObject.Find("A_PP2000_Stock").GetComponent<Attachment_BaseLogic>().isDeployed);
            // Swiping back deploys it again, and the "!" returns.
            Swipe("Z_Hinge/C_Attachment", -0.3f);
            Assert.Equal("!A_PP2000_Stock", config.nativeStock);
        }

        [Fact]
        public void TheTapSwipeAndRotationTogglesDeployTheirAttachments()
        {
            // All three toggles put their collider at the same spot and go on the same rail, so
            // each choice replaces the one before.
            AddResource("pRail/A_P_FoldingGrip.prefab", "A_P_FoldingGrip : Attachment_BaseLogic{attachmentToLoad=P_FoldingGrip}\nA_P_FoldingGrip/C_Grip (0, 1.8, 2.4) @AttachmentCollider : BoxCollider, Attachment_TapAnimationToggle");
            AddResource("pRail/P_FoldingGrip.prefab", "P_FoldingGrip : Animation[Fold=0.1]\nP_FoldingGrip/Z_Hinge");
            AddResource("pRail/A_P_AFG.prefab", "A_P_AFG : Attachment_BaseLogic{attachmentToLoad=P_AFG}\nA_P_AFG/C_Grip (0, 1.8, 2.4) @AttachmentCollider : BoxCollider, Attachment_SwipeAnimationToggle{swipeResistance=0.25}");
            AddResource("pRail/P_AFG.prefab", "P_AFG : Animation[Fold=0.1]\nP_AFG/Z_Hinge");
            AddResource("pRail/A_P_Laser.prefab", "A_P_Laser : Attachment_BaseLogic{attachmentToLoad=P_Laser}\nA_P_Laser/C_Laser (0, 1.8, 2.4) @AttachmentCollider : BoxCollider, Attachment_RotationToggle{rotationObjectname=P_Laser}");
            AddResource("pRail/P_Laser.prefab", "P_Laser\nP_Laser/Z_Hinge\nP_Laser/Z_HingeRot <0, 0, 90>");
            LoadPP2000();
            var config = GlobalControl.SELFREFERENCE.GetComponent<StorageManager>().weaponConfig;
            var rail = GameObject.Find("A_PRail_Up");

            gui.SetAttachmentIndex(rail);
            gui.AttachmentChosen(GlobalControl.attachment_FoldingGrip);
            // Twenty frames let the tap's fold animation run before the stored name is read; a
            // deployed grip is stored with a leading "!".
            Tap("P_FoldingGrip/Z_Hinge/C_Attachment", 2);
            PlayerLoop.Step(20);
            Assert.Equal("!FoldingGrip", config.railAttachmentNames[3]);

            gui.SetAttachmentIndex(rail);
            gui.AttachmentChosen(GlobalControl.attachment_AFG);
            // A step after replacing the attachment lets the previous grip's destruction take
            // effect before the new one is swiped.
            PlayerLoop.Step();
            Swipe("P_AFG/Z_Hinge/C_Attachment", -0.3f);
            Assert.Equal("!AFG", config.railAttachmentNames[3]);

            gui.SetAttachmentIndex(rail);
            gui.AttachmentChosen(GlobalControl.attachment_Laser);
            PlayerLoop.Step();
            // The laser is toggled by an upward swipe (along 0, up 0.3) rather than along the
            // barrel.
            Swipe("P_Laser/Z_Hinge/C_Attachment", 0f, 0.3f);
            Assert.Equal("!Laser", config.railAttachmentNames[3]);
            // The hinge ends at the 90 degrees about z given to the prefab's Z_HingeRot, compared
            // to one decimal place.
            Assert.Equal(90f, GameObject.Find("P_Laser/Z_Hinge").transform.eulerAngles.z, 1);
        }

        [Fact]
        public void ADeployedBipodSteadiesTheGun()
        {
            AddResource("pRail/A_P_TacticalBipod.prefab", "A_P_TacticalBipod : Attachment_BaseLogic{attachmentToLoad=P_TacticalBipod}\nA_P_TacticalBipod/C_Bipod (0, 1.8, 2.4) @AttachmentCollider : BoxCollider, Attachment_BipodControl{bipodName=P_TacticalBipod; swipeResistance=0.25; tapTriggersAnimation=False}");
            AddResource("pRail/P_TacticalBipod.prefab", "P_TacticalBipod : Animation[Deploy=0.1]\nP_TacticalBipod/Z_Hinge");
            // This registration stands in for the folding stock LoadPP2000 would add, so the gun
            // here has a stock that loads no mesh.
            AddResource("pRail/A_PP2000_Stock.prefab", "A_PP2000_Stock : Attachment_BaseLogic{attachmentConnectionType=Stock; loadMesh=False}");
            // Adds a FireStabilised clip to the gun's clips; the test expects its copy, not the
            // normal fire clip, to play once the bipod is out.
            Load(GlobalControl.weapon_PP2000, PP2000, PistolClips + ";FireStabilised=0.1(EjectThenChamber@0.05)");
            gui = weapon.GetComponent<SimGUIFunctions>();
            gui.SetAttachmentIndex(GameObject.Find("A_PRail_Up"));
            gui.AttachmentChosen(GlobalControl.attachment_TacticalBipod);
            PlayerLoop.Step();
            // An upward swipe deploys the bipod, then the gun is racked and the trigger pulled.
            Swipe("P_TacticalBipod/Z_Hinge/C_Attachment", 0f, 0.3f);
            Rack();
            Finger(Face("Triggers/C_Trigger"), 2);
            Assert.True(SimWeaponManager.WEAPON.GetComponent<Animation>().IsPlaying("FireStabilised_copy"));
        }

        [Fact]
        public void TheTorchTogglesOnATapAndDetachableItemsFlipInTheConfig()
        {
            AddResource("pRail/A_P_FlashlightPistol.prefab", "A_P_FlashlightPistol : Attachment_BaseLogic{attachmentToLoad=P_FlashlightPistol}\nA_P_FlashlightPistol/C_Torch (0, 1.8, 2.4) @AttachmentCollider : BoxCollider, Attachment_TorchControl{torchLightName=Light}");
            AddResource("pRail/P_FlashlightPistol.prefab", "P_FlashlightPistol\nP_FlashlightPistol/Light");
            LoadPP2000();
            var config = GlobalControl.SELFREFERENCE.GetComponent<StorageManager>().weaponConfig;
            gui.SetAttachmentIndex(GameObject.Find("A_PRail_Up"));
            gui.AttachmentChosen(GlobalControl.attachment_FlashlightPistol);
            // Fitting the flashlight makes it the active flashlight without any tap.
            Assert.Same(GlobalControl.attachment_FlashlightPistol, GlobalControl.ACTIVEFLASHLIGHT);
            // The light child stays inactive, so GameObject.Find misses it until the torch is
            // tapped on.
            Assert.Null(GameObject.Find("P_FlashlightPistol/Light"));
            Tap("A_P_FlashlightPistol(Clone)A_PRail_Up/C_Attachment");
            Assert.NotNull(GameObject.Find("P_FlashlightPistol/Light"));
            // A second tap turns the light off again.
            Tap("A_P_FlashlightPistol(Clone)A_PRail_Up/C_Attachment");
            Assert.Null(GameObject.Find("P_FlashlightPistol/Light"));

            var light = GameObject.Find("DetachableItem_Light");
            // Detachable items are stored as "True" or "False" text in the rail attachment names,
            // here at index 4 for the PP-2000's light.
            Assert.Equal("False", config.railAttachmentNames[4]);
            // Each ToggleDetachableItem call flips the stored text and shows or hides the item's
            // Z_ child.
            gui.ToggleDetachableItem(light);
            Assert.Equal("True", config.railAttachmentNames[4]);
            Assert.NotNull(GameObject.Find("DetachableItem_Light/Z_DetachableItem_Light"));
            gui.ToggleDetachableItem(light);
            Assert.Equal("False", config.railAttachmentNames[4]);
            Assert.Null(GameObject.Find("DetachableItem_Light/Z_DetachableItem_Light"));
        }

        // The M9's rails and its mount point, with the place a pistol mount sits on it.
        const string M9 = "M9/Z_Weapon/A_Stock\nM9/Z_Weapon/A_Barrel\nM9/Z_Weapon/Up_Scope (0, 0.6, 0)\nM9/Z_Weapon/Up_Scope/A_PistolMount\n";

        void AddPistolMount()
        {
            AddResource("pRail/A_U_PistolMount.prefab", "A_U_PistolMount : Attachment_BaseLogic{attachmentConnectionType=Upgrade; attachmentToLoad=P_PistolMount}");
            // The mount prefab brings two rails, the second turned 180 degrees about z.
            AddResource("pRail/P_PistolMount.prefab", "P_PistolMount\nP_PistolMount/A_UPRail1\nP_PistolMount/A_UPRail02 <0, 0, 180>");
        }

        [Fact]
        public void AMountUpgradeAddsItsRailsAndTakingItOffRemovesThem()
        {
            AddPistolMount();
            Load(GlobalControl.weapon_M9, M9, PistolClips);
            gui = weapon.GetComponent<SimGUIFunctions>();
            var config = GlobalControl.SELFREFERENCE.GetComponent<StorageManager>().weaponConfig;
            var point = GameObject.Find("Up_Scope");

            gui.SetUpgradeAttachmentIndex(point);
            // The upgrade sits on the mount point, and its short name is stored in the first
            // upgrade slot.
            gui.UpgradeChosen(GlobalControl.upgradeAttachment_PistolMount);
            Assert.NotNull(GameObject.Find("Up_Scope/A_U_PistolMount(Clone)"));
            Assert.Equal("PistolMount", config.upgradeNames[0]);
            // The mount's rails join the gun's rail list with the mount point's name appended,
            // after the stock, barrel and magazine entries.
            Assert.Equal(new[] { "A_Stock", "A_Barrel", "Z_Magazine", "A_UPRail1Up_Scope", "A_UPRail02Up_Scope" }, config.railNames);
            Assert.Equal("PRail", GameObject.Find("M9/Z_Weapon/A_UPRail1Up_Scope").tag);
            // One rail indicator is created under UI-Master for each of the two added rails.
            Assert.Equal(2, GameObject.Find("UI-Master").transform.Cast<Transform>().Count(t => t.name == "Sim_Attachment_Indicator_Rail(Clone)"));

            gui.SetUpgradeAttachmentIndex(point);
            gui.UpgradeChosen(GlobalControl.upgradeAttachment_None);
            // A step lets the mount's destruction take effect before its rails and indicators are
            // checked as gone.
            PlayerLoop.Step();
            Assert.Null(GameObject.Find("Up_Scope/A_U_PistolMount(Clone)"));
            Assert.Null(config.upgradeNames[0]);
            // Removing the mount restores the rail list to the gun's own three entries.
            Assert.Equal(new[] { "A_Stock", "A_Barrel", "Z_Magazine" }, config.railNames);
            Assert.Null(GameObject.Find("A_UPRail1Up_Scope"));
            Assert.DoesNotContain(GameObject.Find("UI-Master").transform.Cast<Transform>(), t => t.name == "Sim_Attachment_Indicator_Rail(Clone)");
        }

        // The Delisle's rails and mount points, as its default configuration names them.
        const string Delisle = "M9/Z_Weapon/A_Barrel (0, 0, 2)\nM9/Z_Weapon/Up_2RSide\nM9/Z_Weapon/Up_3LSide\nM9/Z_Weapon/Up_4Grip\n";

        [Fact]
        public void CamouflageColoursTheGunAndItsAttachmentsButNotTheirLenses()
        {
            AddResource("pRail/A_B_SMGSuppressor.prefab", "A_B_SMGSuppressor : Attachment_BaseLogic{attachmentConnectionType=Barrel; attachmentToLoad=P_SMGSuppressor}");
            AddResource("pRail/P_SMGSuppressor.prefab", "P_SMGSuppressor\nP_SMGSuppressor/Body : Renderer{sharedMaterial}\nP_SMGSuppressor/M_Lens : Renderer{sharedMaterial}");
            // An empty texture resource is enough for the camouflage texture to be found by its
            // name.
            AddResource("CamouflageTextures/Camouflage_1.png", "");
            // The suppressor's materials are given the attachment shader on the loaded prefab
            // before the gun loads, so the camouflage has that shader to work on.
            foreach (var renderer in ((GameObject)Resources.Load("pRail/P_SMGSuppressor")).GetComponentsInChildren<Renderer>())
                renderer.sharedMaterial.shader = Shader.Find("Custom/WeaponShader_Normal_IntSpec");
            Load(GlobalControl.weapon_Delisle, Delisle, PistolClips);
            gui = weapon.GetComponent<SimGUIFunctions>();
            var config = GlobalControl.SELFREFERENCE.GetComponent<StorageManager>().weaponConfig;
            // The camouflage texture is set in the config before the suppressor is chosen and
            // camouflaged.
            config.camouflageTexture = "Camouflage_1";

            gui.SetAttachmentIndex(GameObject.Find("A_Barrel"));
            gui.AttachmentChosen(GlobalControl.attachment_SMGSuppressor);
            gui.SetAttachmentCamouflage(true);
            // A camouflaged attachment is stored with a trailing "#".
            Assert.Equal("SMGSuppressor#", config.railAttachmentNames[1]);
            Material body = GameObject.Find("P_SMGSuppressor/Body").GetComponent<Renderer>().sharedMaterial;
            Assert.Equal("Camouflage_1", body.GetTexture("_CamoTex").name);
            Assert.Equal(gui.camoBlend, body.GetFloat("_Blend"));
            // The lens renderer is left without a camouflage texture.
            Assert.Null(GameObject.Find("P_SMGSuppressor/M_Lens").GetComponent<Renderer>().sharedMaterial.GetTexture("_CamoTex"));
            gui.UpdateAttachmentCamouflageTiling(1f);
            // The test expects a tiling value of 1 to give a texture scale of (2, 2) on the
            // attachment's material.
            Assert.Equal(new Vector2(2f, 2f), body.GetTextureScale("_CamoTex"));
            gui.UpdateAttachmentCamouflage("None");
            // Choosing "None" clears every item the camouflage was tracking.
            Assert.Empty(gui.camoItems);
            gui.SetAttachmentCamouflage(false);
            // Turning camouflage off drops the "#" again.
            Assert.Equal("SMGSuppressor", config.railAttachmentNames[1]);

            // The gun's own camouflage comes back from its saved configuration.
            MenuInterface.selfReference.tutorialHandler.tutorialEventIndex = 3;
            // The test sets the tutorial step to 3, saves, then reopens the gun and waits for it
            // to finish loading.
            MenuInterface.selfReference.SaveCurrentConfig();
            MenuInterface.selfReference.StartCoroutine(MenuInterface.selfReference.OpenGun(GlobalControl.weapon_Delisle));
            PlayerLoop.Step(3);
            WaitForTheGun();
            // The gun's own material comes from the weapon bundle, and the saved texture, a blend
            // of 0.35 and the (2, 2) scale must be on it again.
            Material gun = GlobalControl.weaponBundle.LoadAsset<Material>("Delisle_Dif");
            Assert.Equal("Camouflage_1", gun.GetTexture("_CamoTex").name);
            Assert.Equal(0.35f, gun.GetFloat("_Blend"));
            Assert.Equal(new Vector2(2f, 2f), gun.GetTextureScale("_CamoTex"));
        }

        [Fact]
        public void TrainingSetsTheMultipliersAndTheirPricesAddUpPerLevel()
        {
            Load(GlobalControl.weapon_M9, M9, PistolClips);
            int id = GlobalControl.weapon_M9.weaponID;
            var config = GlobalControl.SELFREFERENCE.GetComponent<StorageManager>().weaponConfig;
            // The operation speed is recorded before any bonus, so the check below only needs it
            // to rise.
            float speed = GlobalControl.OPERATIONSPEED[id];
            GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.attributeUpgrade_ReloadSpeed2, id);
            GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.attributeUpgrade_SightSpeed2, id);
            GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.attributeUpgrade_ActionSpeed2, id);
            GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.attributeUpgrade_Accuracy2, id);
            // The reload bonus lands in the per-weapon array, while the sighting, action and
            // accuracy bonuses land in the config.
            Assert.Equal(1.25f, GlobalControl.RELOADSPEEDMULTIPLIER[id]);
            Assert.Equal(1.3f, config.sightingSpeedMultiplier);
            Assert.Equal(1.25f, config.actionSpeedMultiplier);
            Assert.Equal(7f, config.accuracyMultiplier);
            Assert.True(GlobalControl.OPERATIONSPEED[id] > speed);

            GlobalControl.SELFREFERENCE.AddAttributeBonus(GlobalControl.attributeUpgrade_Mastery2, id);
            // Mastery gives a training accuracy bonus written as 20 + 7, where 7 is the accuracy
            // multiplier set just above.
            Assert.Equal(20f + 7f, GlobalControl.TRAININGACCURACYBONUS[id]);
            // The reload and hold-breath multipliers in the config are compared to four decimal
            // places.
            Assert.Equal(2.3f, config.reloadSpeedMultiplier, 4);
            Assert.Equal(1.69f, config.holdBreathMultiplier, 4);

            // The accuracy prices are copied before recalculation, so they can be compared with
            // the recalculated and the reset values.
            int[] prices = GlobalControl.upgradeGroup_Accuracy.Select(u => u.priceOfItem).ToArray();
            GlobalControl.SELFREFERENCE.RecalculateTrainingPrices(id);
            try
            {
                // After recalculation the third accuracy level costs the sum of all three original
                // prices.
                Assert.Equal(prices[0] + prices[1] + prices[2], GlobalControl.upgradeGroup_Accuracy[2].priceOfItem);
            }
            finally
            {
                // The upgrade group is shared across tests, so its prices are reset even when the
                // assertion fails.
                GlobalControl.SELFREFERENCE.ResetTrainingPrices();
            }
            // The reset must bring back every original price in order.
            Assert.Equal(prices, GlobalControl.upgradeGroup_Accuracy.Select(u => u.priceOfItem).ToArray());
        }

        // The MP5A3's rails and mount points, with the place its scope mount sits on the first.
        const string MP5A3 = "M9/Z_Weapon/A_Stock (0, 0, -2)\nM9/Z_Weapon/A_Barrel\nM9/Z_Weapon/Up_1Scope (0, 0.6, 0)\nM9/Z_Weapon/Up_1Scope/A_MP5Mount\nM9/Z_Weapon/Up_2Grip\n";

        [Fact]
        public void TheSavedConfigurationBringsTheRailsUpgradesAndADrawnOutStockBack()
        {
            AddResource("pRail/A_U_MP5Mount.prefab", "A_U_MP5Mount : Attachment_BaseLogic{attachmentConnectionType=Upgrade; attachmentToLoad=P_MP5Mount}");
            AddResource("pRail/P_MP5Mount.prefab", "P_MP5Mount\nP_MP5Mount/A_UPRail1");
            AddResource("pRail/A_P_ACOG.prefab", "A_P_ACOG : Attachment_BaseLogic{attachmentToLoad=P_ACOG}");
            AddResource("pRail/P_ACOG.prefab", "P_ACOG");
            // A sliding stock whose Z_StockMax sits 0.3 along z from Z_StockMin gives the swipe
            // room to draw it out.
            AddResource("pRail/A_MP5A3_STOCK.prefab", @"
A_MP5A3_STOCK : Attachment_BaseLogic{attachmentConnectionType=Stock; attachmentToLoad=P_MP5A3_Stock}
A_MP5A3_STOCK/C_Stock @AttachmentCollider : BoxCollider, Attachment_StockLogic{stockType=Sliding}");
            AddResource("pRail/P_MP5A3_Stock.prefab", "P_MP5A3_Stock\nP_MP5A3_Stock/Z_StockRoot/Z_Stock\nP_MP5A3_Stock/Z_StockRoot/Z_StockMin\nP_MP5A3_Stock/Z_StockRoot/Z_StockMax (0, 0, 0.3)");
            Load(GlobalControl.weapon_MP5A3, MP5A3, PistolClips);
            gui = weapon.GetComponent<SimGUIFunctions>();
            gui.SetUpgradeAttachmentIndex(GameObject.Find("Up_1Scope"));
            gui.UpgradeChosen(GlobalControl.upgradeAttachment_MP5Mount);
            // The mount's rail is named A_UPRail1 with the mount point's name appended, so that is
            // the rail the ACOG is fitted to.
            gui.SetAttachmentIndex(GameObject.Find("A_UPRail1Up_1Scope"));
            gui.AttachmentChosen(GlobalControl.attachment_ACOG);
            // A swipe toward the muzzle draws the sliding stock out, and the config stores it as
            // deployed with a leading "!".
            Swipe("Z_Stock/C_Attachment", 0.3f);
            var config = GlobalControl.SELFREFERENCE.GetComponent<StorageManager>().weaponConfig;
            Assert.Equal("!A_MP5A3_STOCK", config.nativeStock);
            MenuInterface.selfReference.tutorialHandler.tutorialEventIndex = 3;
            MenuInterface.selfReference.SaveCurrentConfig();
            // Saving writes one file per gun, named from the gun, into the save folder.
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(SaveFolder, "Config_MP5A3")));

            // The ACOG and the mount are marked as purchased only while the gun reopens, and the
            // finally block clears both flags even if opening throws.
            GlobalControl.attachment_ACOG.itemPurchased = GlobalControl.upgradeAttachment_MP5Mount.itemPurchased = true;
            try
            {
                MenuInterface.selfReference.StartCoroutine(MenuInterface.selfReference.OpenGun(GlobalControl.weapon_MP5A3));
                PlayerLoop.Step(3);
                WaitForTheGun();
            }
            finally
            {
                GlobalControl.attachment_ACOG.itemPurchased = GlobalControl.upgradeAttachment_MP5Mount.itemPurchased = false;
            }
            // The config is fetched again rather than reusing the reference read before the gun
            // was reopened.
            config = GlobalControl.SELFREFERENCE.GetComponent<StorageManager>().weaponConfig;
            Assert.Equal("MP5Mount", config.upgradeNames[0]);
            Assert.Equal("ACOG", config.railAttachmentNames[3]);
            Assert.Equal("!A_MP5A3_STOCK", config.nativeStock);
            Assert.NotNull(GameObject.Find("Up_1Scope/A_U_MP5Mount(Clone)"));
            Assert.NotNull(GameObject.Find("A_UPRail1Up_1Scope/A_P_ACOG(Clone)A_UPRail1Up_1Scope"));
            // The drawn-out stock comes back deployed, and the reloaded ACOG becomes the active
            // scope again.
            Assert.True(GameObject.Find("A_MP5A3_STOCK").GetComponent<Attachment_BaseLogic>().isDeployed);
            Assert.Same(GlobalControl.attachment_ACOG, GlobalControl.ACTIVESCOPE);
        }

        [Fact]
        public void ADegradedMaterialIsRestoredToTheShaderTheGunCodeUses()
        {
            // This test needs only the menu, not a loaded gun.
            StartToMenu();
            var gunMaterial = new Material(Shader.Find("Custom/WeaponVertexLit")) { name = "Stock_Dif" };
            var attachmentMaterial = new Material(Shader.Find("Custom/WeaponVertexLit"));
            // A material named like the gun's own (Stock_Dif) is restored to the gun shader.
            QualityHandler.GetInstance().QualityCheck(gunMaterial);
            // With the second argument true, the material is treated as an attachment's and gets
            // the attachment shader instead.
            QualityHandler.GetInstance().QualityCheck(attachmentMaterial, true);
            Assert.Same(Shader.Find("Custom/GunShader"), gunMaterial.shader);
            Assert.Same(Shader.Find("Custom/WeaponShader_Normal_IntSpec"), attachmentMaterial.shader);
        }
    }
}
