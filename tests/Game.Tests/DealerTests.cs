/*
 * Drives the dealer store, the purchase and restore flows, crates, loaned weapons and item
 * ownership through the running engine, and checks both model state and the UI text it produces.
 * Each test calls ReachMenu first, then advances the game by stepping PlayerLoop frames, feeding
 * simulated touches and pressing buttons. Controls are found by hierarchy paths under UI-Master
 * and Pop-Ups, and private dealer state is read through reflection. The tests change static state
 * on GlobalControl, ObscuredPrefs, NetworkTest, PurchaseHandler and LoanedWeapon, so several set
 * the values they depend on before acting.
 */
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Holds the menu and dealer that the helpers assign for each test; neither is set in a
    /// constructor.
    /// </summary>
    public class DealerTests : EngineTest
    {
        /// <summary>
        /// Assigned by ReachMenu from StartToMenu and used for store, purchase and crate calls.
        /// </summary>
        MenuInterface menu;
        /// <summary>
        /// Stays null until OpenDealer's wait predicate finds a DealerManager in the scene.
        /// </summary>
        DealerManager dealer;

        /// <summary>
        /// Reaches the menu, then clears the free, sale and pack weapons, so only what a test sets
        /// itself decides which case the dealer shows.
        /// </summary>
        void ReachMenu()
        {
            menu = StartToMenu();
            GlobalControl.RENDERQUALITY = 3;
            GlobalControl.FREEWEAPON = null;
            GlobalControl.SALEWEAPON = null;
            GlobalControl.PACKWEAPONS = null;
        }

        /// <summary>Opens the dealer as the simulator's store button does, and waits for its cases.</summary>
        void OpenDealer()
        {
            // Simulator mode is set before SimStore is called, and opening the store then moves
            // the game to Dealer mode, as the first test checks.
            GlobalControl.SetGameMode(GameMode.Simulator);
            menu.SimStore();
            // The predicate assigns the dealer field as a side effect. Unity's implicit bool on
            // the found object keeps the && from calling GetCaseInFocus on a null. StepUntil gives
            // up after 200 frames and returns false, which fails the assert.
            Assert.True(PlayerLoop.StepUntil(() => (dealer = Object.FindObjectOfType<DealerManager>()) && dealer.GetCaseInFocus() != null, 200));
            // Steps five more frames after a case is in focus, before any test reads the UI.
            PlayerLoop.Step(5);
        }

        /// <summary>
        /// Transform.Find accepts a slash-separated child path under UI-Master. A wrong path makes
        /// Find return null, so the GetComponent call throws instead of returning null.
        /// </summary>
        static T UI<T>(string path) where T : Component { return GameObject.Find("UI-Master").transform.Find(path).GetComponent<T>(); }

        [Fact]
        public void TheDealerOpensOnTheActiveWeaponsCase()
        {
            // Making the second latest-pack weapon active before opening puts its case in focus.
            // This needs at least two pack weapons.
            ReachMenu();
            Weapon[] latest = PackHandler.GetLatestPackWeapons();
            GlobalControl.SELFREFERENCE.SetActiveWeapon(latest[1]);
            OpenDealer();
            Assert.Equal(GameMode.Dealer, GlobalControl.CURRENTGAMEMODE);
            Assert.Same(latest[1], dealer.GetCaseInFocus().myWeapon);
            Assert.Equal(latest[1].nameOfItem, menu.dealerWeaponNameStrip.Text);
            Assert.True(UI<UIScrollList>("DealerUI/DEALER_BottomPanel/ScrollList_DealerCategory").Count > 0);
        }
    
        /// <summary>
        /// Reads the private activeIndex through reflection. If the field is renamed, GetField
        /// returns null and the call throws; if its type changes, the unboxing cast fails.
        /// </summary>
        static int ActiveIndex(DealerManager dealer)
        {
            return (int)typeof(DealerManager).GetField("activeIndex", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dealer);
        }

        [Fact]
        public void SaleAndGiftModesShowTheirOneWeapon()
        {
            ReachMenu();
            // A sale weapon overrides the active M9: the dealer shows only the AWSM and no
            // categories.
            GlobalControl.SELFREFERENCE.SetActiveWeapon(GlobalControl.weapon_M9);
            GlobalControl.SALEWEAPON = GlobalControl.weapon_AWSM;
            OpenDealer();
            Assert.Same(GlobalControl.weapon_AWSM, dealer.GetCaseInFocus().myWeapon);
            // The sale price is half the list price with integer division. For example, a price of
            // 5001 is shown as "2500".
            Assert.Equal((GlobalControl.weapon_AWSM.priceOfItem / 2).ToString(), UI<SpriteText>("DealerUI/DEALER_BottomPanel/BtnStandWpnInfo/DEALER_ButtonGroup/DEALER_BuyCash/DEALER_MoneyCost").Text);
            Assert.Equal(0, UI<UIScrollList>("DealerUI/DEALER_BottomPanel/ScrollList_DealerCategory").Count);
        }

        [Fact]
        public void BrowsingSortsByPackAndCategoryAndStopsAtTheEnds()
        {
            ReachMenu();
            // With the AWSM active the dealer starts at index 0, and the default sort gives five
            // categories, the first being Standard.
            GlobalControl.SELFREFERENCE.SetActiveWeapon(GlobalControl.weapon_AWSM);
            OpenDealer();
            Assert.Equal(0, ActiveIndex(dealer));
            var categories = UI<UIScrollList>("DealerUI/DEALER_BottomPanel/ScrollList_DealerCategory");
            Assert.Equal(5, categories.Count);
            Assert.Equal(WeaponType.Standard, categories.GetItem(0).Data);

            // CreateCategoryList is a coroutine started on the dealer, so it only fills the list
            // as frames are stepped; two frames are enough here.
            dealer.StartCoroutine(dealer.CreateCategoryList(SortingType.Category));
            PlayerLoop.Step(2);
            Assert.Equal(new object[] { WeaponType.SMG, WeaponType.Pistol, WeaponType.Shotgun, WeaponType.Assault, WeaponType.Rifle },
                new[] { 0, 1, 2, 3, 4 }.Select(i => categories.GetItem(i).Data));

            ((UIControl)categories.GetItem(1)).Press();
            // Pressing the second category, Pistol, moves the focus to a pistol case and fills the
            // weapon list with pistols only.
            Assert.True(PlayerLoop.StepUntil(() => dealer.GetCaseInFocus().myWeapon.weaponType == WeaponType.Pistol, 200));
            // The pattern match binds the weapon list to guns, and each item's Data is cast to
            // Weapon to check its type.
            Assert.All(UI<UIScrollList>("DealerUI/DEALER_BottomPanel/ScrollList_DealerWeapons") is UIScrollList guns ? Enumerable.Range(0, guns.Count).Select(i => guns.GetItem(i).Data) : null,
                weapon => Assert.Equal(WeaponType.Pistol, ((Weapon)weapon).weaponType));

            // At index 0, PrevCase leaves the index at 0, so browsing stops at the first case.
            dealer.PrevCase();
            Assert.Equal(0, ActiveIndex(dealer));
            PlayerLoop.Step(30);
            // While input is locked, NextCase does not move the index; once unlocked, it advances
            // to 1.
            dealer.GetComponent<DealerInputManager>().LockInput(true);
            dealer.NextCase();
            Assert.Equal(0, ActiveIndex(dealer));
            dealer.GetComponent<DealerInputManager>().LockInput(false);
            dealer.NextCase();
            Assert.Equal(1, ActiveIndex(dealer));
            // After 60 frames the name strip and cost field show the new case's full price, since
            // no sale is set.
            PlayerLoop.Step(60);
            Weapon next = dealer.GetCaseInFocus().myWeapon;
            Assert.Equal(next.nameOfItem, menu.dealerWeaponNameStrip.Text);
            Assert.Equal(next.priceOfItem.ToString(), UI<SpriteText>("DealerUI/DEALER_BottomPanel/BtnStandWpnInfo/DEALER_ButtonGroup/DEALER_BuyCash/DEALER_MoneyCost").Text);
            dealer.NextCase();
            Assert.Equal(2, ActiveIndex(dealer));
            // Equipping the focused weapon makes the game leave Dealer mode within 100 frames.
            dealer.EquipSelectedWeapon();
            Assert.True(PlayerLoop.StepUntil(() => GlobalControl.CURRENTGAMEMODE != GameMode.Dealer, 100));
        }

        [Fact]
        public void SwipesAndPinchesPassTheirThresholds()
        {
            ReachMenu();
            GlobalControl.SELFREFERENCE.SetActiveWeapon(GlobalControl.weapon_AWSM);
            OpenDealer();
            PlayerLoop.Step(40);
            // Adds a WeaponCollider-tagged 50 by 50 box, five units in front of the dealer camera
            // and facing the same way, for the touch handling to hit.
            var caseCollider = new GameObject("CaseCollider") { tag = "WeaponCollider" };
            caseCollider.transform.position = GameObject.Find("DealerCamera").transform.position + GameObject.Find("DealerCamera").transform.forward * 5;
            caseCollider.transform.rotation = GameObject.Find("DealerCamera").transform.rotation;
            caseCollider.AddComponent<BoxCollider>().size = new Vector3(50, 50, 1);

            // Replaces Input.touches with a single touch at height 384 and steps one frame, so
            // each call is one frame of the gesture.
            void Touch(TouchPhase phase, float x) { Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, 384) } }; PlayerLoop.Step(); }
            Touch(TouchPhase.Began, 600);
            // A 150 pixel move from the start at 600 leaves the index at 0. A further 150 pixels,
            // 300 in all, advances it to 1.
            Touch(TouchPhase.Moved, 450);
            Assert.Equal(0, ActiveIndex(dealer));
            Touch(TouchPhase.Moved, 300);
            Assert.Equal(1, ActiveIndex(dealer));
            // Clearing the touches ends the swipe, and 40 frames pass before the pinch starts.
            Input.touches = new Touch[0];
            PlayerLoop.Step(40);

            // Two touches centred on x 512, apart by twice the argument, with their phase left at
            // the default. The calls give gaps of 200, 240 and 260 pixels.
            void Pinch(float apart) { Input.touches = new[] { new Touch { position = new Vector2(512 - apart, 384) }, new Touch { position = new Vector2(512 + apart, 384) } }; PlayerLoop.Step(); }
            Pinch(100);
            Pinch(120);
            // A gap of 240 pixels does not yet switch to fullscreen. At 260 pixels, fullscreen is
            // reported after 20 more frames.
            Assert.False(dealer.GetFullscreenState());
            Pinch(130);
            PlayerLoop.Step(20);
            Assert.True(dealer.GetFullscreenState());
            Input.touches = new Touch[0];
        }
    
        [Fact]
        public void BuyingIsUnpaidUntilTheStoreSaysOtherwise()
        {
            NetworkTest.IsReachable = true;
            ReachMenu();
            Weapon ksg = GlobalControl.weapon_KSG;
            // Marks the KSG unowned and makes it the sale weapon, so the dealer's purchase popup
            // targets it.
            ksg.itemPurchased = false;
            GlobalControl.SALEWEAPON = ksg;
            OpenDealer();
            var input = dealer.GetComponent<DealerInputManager>();
            var popup = GameObject.Find("Pop-Ups").transform.Find("DealerPurchaseConfirmation").GetComponent<UIBistateInteractivePanel>();
            menu.StartCoroutine(menu.StartPurchaseSequence(PanelType.DealerPurchase, true, ksg));
            PlayerLoop.Step(2);

            // Button A locks dealer input. Three frames later nothing is owned or saved, and no
            // purchase hold is set; dismissing the popup unlocks input.
            popup.transform.Find("ScreenBottomAlign/DPC_PurchBtnA").GetComponent<UIButton>().Press();
            Assert.True(input.GetInputLocked());
            PlayerLoop.Step(3);
            Assert.False(ksg.itemPurchased);
            Assert.False(ObscuredPrefs.GetBool("IPksg"));
            Assert.False(PurchaseHandler.selfReference.purchaseHold);
            popup.Dismiss();
            PlayerLoop.Step(2);
            Assert.False(input.GetInputLocked());

            menu.StartCoroutine(menu.StartPurchaseSequence(PanelType.DealerPurchase, true, ksg));
            PlayerLoop.Step(2);
            popup.transform.Find("ScreenBottomAlign/DPC_PurchBtnB").GetComponent<UIButton>().Press();
            // Button B, followed by a simulated store success for product id "ksg", saves IPksg,
            // marks the weapon owned, closes the popup, unlocks input, clears the sale and spawns
            // one of the two coin drop prefabs.
            UnityPurchaseHandler.OnPurchaseSuccess("ksg");
            PlayerLoop.Step(3);
            Assert.True(ObscuredPrefs.GetBool("IPksg"));
            Assert.True(ksg.itemPurchased);
            Assert.False(popup.gameObject.activeSelf);
            Assert.False(input.GetInputLocked());
            Assert.Null(GlobalControl.SALEWEAPON);
            Assert.NotNull(GameObject.Find("CoinDrop1(Clone)") ?? GameObject.Find("CoinDrop2(Clone)"));
        }

        [Fact]
        public void PurchasesStopBeforeBillingWhenTheyCannotGoOn()
        {
            NetworkTest.IsReachable = true;
            ReachMenu();
            GlobalControl global = GlobalControl.SELFREFERENCE;
            var tutorial = GameObject.Find("Pop-Ups").transform.Find("RangeTutorialPopup/RTP_Manager/RTP_Text").GetComponent<SpriteText>();

            TransactionItem pack = global.GetTransactionItem("alliedcollection1");
            // The message is checked right after StartCoroutine, without stepping, because the
            // coroutine runs until its first yield. Hiding the pack's first item makes it refuse
            // with "Purchase unavailable".
            pack.items[0].itemVisible = false;
            global.StartCoroutine(global.PurchaseTransactionItem(pack));
            Assert.StartsWith("Purchase unavailable", tutorial.Text);
            pack.items[0].itemVisible = true;

            GlobalControl.weapon_FG42.itemPurchased = false;
            // A stored ReceivedGift_FG42 flag grants the FG42 at once, without billing.
            ObscuredPrefs.SetBool("ReceivedGift_FG42", true);
            global.StartCoroutine(global.PurchaseTransactionItem(global.GetTransactionItem("fg42")));
            Assert.True(GlobalControl.weapon_FG42.itemPurchased);

            // With the network unreachable, the purchase stops with the no-connection message.
            NetworkTest.IsReachable = false;
            global.StartCoroutine(global.PurchaseTransactionItem(global.GetTransactionItem("ksg")));
            Assert.Equal("No Network Connection available.", tutorial.Text);

            NetworkTest.IsReachable = true;
            // With product info not loaded and a request pending, the purchase first shows
            // "Connecting to servers", then after 600 frames reports that purchasing failed to
            // initialise.
            PurchaseHandler.selfReference.productInfoSuccessful = false;
            PurchaseHandler.selfReference.waitingOnPurchasingRequest = true;
            global.StartCoroutine(global.PurchaseTransactionItem(global.GetTransactionItem("ksg")));
            Assert.StartsWith("Connecting to servers", tutorial.Text);
            PlayerLoop.Step(600);
            Assert.Equal("Purchasing has failed to initilise, please try again", tutorial.Text);
        }
    
        [Fact]
        public void RestoringWaitsOnTheStoreThenTimesOutAndLoadsRestoreStoredPurchases()
        {
            ReachMenu();
            var tutorial = GameObject.Find("Pop-Ups").transform.Find("RangeTutorialPopup/RTP_Manager/RTP_Text").GetComponent<SpriteText>();
            GlobalControl.SetGameMode(GameMode.Simulator);
            menu.HandleSimInterface(ModMode.Settings);
            // Starts a restore that sets the static restoringInProgress flag and shows the
            // restoring panel.
            menu.OptionsRestorePurchasesDelay();
            Assert.True(MenuInterface.restoringInProgress);
            Assert.True(UI<UIPanel>("RestoringPurchasesUI").IsShowing);
            // The restore is still running at 700 frames and has timed out by 800. It then hides
            // the options popup and the restoring panel and shows the simulator UI again.
            PlayerLoop.Step(700);
            Assert.True(MenuInterface.restoringInProgress);
            PlayerLoop.Step(100);
            Assert.False(MenuInterface.restoringInProgress);
            Assert.StartsWith("Restoring purchases has timed out.", tutorial.Text);
            Assert.False(GameObject.Find("Pop-Ups").transform.Find("Generic-Options").gameObject.activeSelf);
            Assert.True(UI<UIPanel>("SimulatorUI").IsShowing);
            Assert.False(UI<UIPanel>("RestoringPurchasesUI").IsShowing);

            GlobalControl.weapon_M249.itemPurchased = false;
            // The weapon is unowned in memory but IPm249 is stored as true; reloading the Menu
            // level restores ownership from that stored flag.
            ObscuredPrefs.SetBool("IPm249", true);
            GlobalControl.SELFREFERENCE.StartCoroutine(GlobalControl.SELFREFERENCE.LoadLevel("Menu"));
            Assert.True(PlayerLoop.StepUntil(() => !GlobalControl.isLoading, 300));
            Assert.True(GlobalControl.weapon_M249.itemPurchased);
        }

        [Fact]
        public void CratesOpenCollectTheirRewardAndSinkAway()
        {
            ReachMenu();
            GlobalControl.SetGameMode(GameMode.Simulator);
            // A bare crate left untouched is still closed at 100 frames, opens by 500 and is
            // collected by 800.
            var crate = new GameObject("Crate(Clone)").AddComponent<CrateHandler>();
            crate.StartCoroutine(crate.BringInCrate());
            PlayerLoop.Step(100);
            Assert.False(crate.crateOpened);
            PlayerLoop.Step(400);
            Assert.True(crate.crateOpened, "a crate left alone opens after its wait");
            PlayerLoop.Step(300);
            Assert.True(crate.crateCollected);
            crate.DismissCrate();
            // Unity's overloaded bool makes !crate true once DismissCrate has destroyed the
            // object.
            Assert.True(PlayerLoop.StepUntil(() => !crate, 600));

            var caseObject = new GameObject("WeaponCase");
            // Builds a weapon case by hand, with a 0.5 second "open" clip and a Case_Pistol_Bottom
            // child, and loads it with the M9 pistol.
            caseObject.AddComponent<Animation>().AddClip(new AnimationClip { length = 0.5f }, "open");
            new GameObject("Case_Pistol_Bottom").transform.parent = caseObject.transform;
            var weaponCase = caseObject.AddComponent<CrateHandler>();
            weaponCase.StartCoroutine(weaponCase.InitWithGun(GlobalControl.weapon_M9));
            weaponCase.StartCoroutine(weaponCase.BringInCrate());
            PlayerLoop.Step(100);
            // The first touch only opens the case and tags its pistol bottom WeaponCase; the
            // second touch collects it immediately.
            menu.CrateTouched();
            PlayerLoop.Step(60);
            Assert.True(weaponCase.crateOpened);
            Assert.False(weaponCase.crateCollected);
            Assert.Equal("WeaponCase", caseObject.transform.Find("Case_Pistol_Bottom").tag);
            menu.CrateTouched();
            Assert.True(weaponCase.crateCollected);
        }

        [Fact]
        public void LoanedWeaponsAreUsedWithoutBeingOwned()
        {
            ReachMenu();
            Weapon own = GlobalControl.weapon_M9;
            GlobalControl.ACTIVEWEAPON = own;
            // The Marksman set loans the AWSM, regardless of the M9 being active.
            LoanedWeapon.InitLoanedWeapons("Marksman", 0);
            Assert.Same(GlobalControl.weapon_AWSM, LoanedWeapon.GetLoanedWeapon());

            // For 20 daily seeds, the loaned position is never 0, and the fourth rail attachment
            // of the loaned setup is always one of the listed sights.
            for (int day = 0; day < 20; day++)
            {
                LoanedWeapon.RandomizeLoanedWeapons(day, 0);
                LoanedWeapon.InitLoanedWeapons("Daily", 0);
                Assert.NotEqual(0, LoanedWeapon.GetLoanedWeaponPos());
                Assert.Contains(LoanedWeapon.GetLoanedConfig(0).railAttachmentNames[3], new[] { "ACOG", "Holographic", "AimReflex", "RailwayRDS", "ViperRDS", "HoloCompact", "RedCompact", "RDS3x", "RDS15x", "2xHuntingRDS", "5xTactical", "CompactVariable", "4xSpecter", "AimRangefinder", "MiniRDS", "RifleSights" });
            }
            // Randomizing twice with day 3 gives the same pick, so the daily choice depends only
            // on its inputs.
            LoanedWeapon.RandomizeLoanedWeapons(3, 0);
            LoanedWeapon.InitLoanedWeapons("Daily", 0);
            int firstPick = LoanedWeapon.GetLoanedWeaponPos();
            LoanedWeapon.RandomizeLoanedWeapons(3, 0);
            LoanedWeapon.InitLoanedWeapons("Daily", 0);
            Assert.Equal(firstPick, LoanedWeapon.GetLoanedWeaponPos());

            Weapon loaned = LoanedWeapon.GetLoanedWeapon();
            loaned.itemPurchased = false;
            // Equipping makes the loaned weapon active without marking it purchased. Resetting
            // returns the weapon that was active before.
            LoanedWeapon.EquipLoanedWeapon();
            Assert.Same(loaned, GlobalControl.ACTIVEWEAPON);
            Assert.True(LoanedWeapon.isUsingLoanedWeapon);
            Assert.False(loaned.itemPurchased);
            LoanedWeapon.ResetLoanedWeapon();
            Assert.Same(own, GlobalControl.ACTIVEWEAPON);
            Assert.False(LoanedWeapon.isUsingLoanedWeapon);

            // A challenge uses the weapon given to SetChallengeLoanedWeapon, and initialising it
            // does not equip it.
            LoanedWeapon.SetChallengeLoanedWeapon(GlobalControl.weapon_KSG);
            LoanedWeapon.InitLoanedWeapons("Challenge", 0);
            Assert.Same(GlobalControl.weapon_KSG, LoanedWeapon.GetLoanedWeapon());
            Assert.False(LoanedWeapon.isUsingLoanedWeapon);
        }

        [Fact]
        public void OwnershipFollowsTheRulesOfEachKindOfItem()
        {
            ReachMenu();
            GlobalControl.SELFREFERENCE.SetActiveWeapon(GlobalControl.weapon_M9);
            Attachment native = GlobalControl.attachment_Native;
            // The native attachment and camouflage number 0 count as owned even when unpurchased;
            // any other camouflage needs its purchase flag.
            native.itemPurchased = false;
            Assert.True(ItemOwnership.CheckOwnership(native));
            Assert.True(ItemOwnership.CheckOwnership(new Camouflage("None", "none", 0, null)));
            Camouflage camo = System.Array.Find(GlobalControl.CAMOUFLAGES, c => c.camoNumber != 0);
            camo.itemPurchased = false;
            Assert.False(ItemOwnership.CheckOwnership(camo));

            AttributeUpgrade reload2 = GlobalControl.attributeUpgrade_ReloadSpeed2;
            // This is the M9's live array of upgrade levels, indexed by bundleID, so writing to it
            // changes ownership. Reload speed 2 is not owned at level 1 and is owned at level 2.
            int[] levels = GlobalControl.ATTRIBUTEUPGRADEOWNERSHIP[GlobalControl.weapon_M9.weaponID];
            levels[reload2.bundleID] = 1;
            Assert.False(ItemOwnership.CheckOwnership(reload2));
            levels[reload2.bundleID] = 2;
            Assert.True(ItemOwnership.CheckOwnership(reload2));

            AttributeUpgrade ammo = GlobalControl.upgradeGroup_Ammunition[1];
            // An ammunition type is owned once the weapon's level for its bundle reaches its
            // upgradeLevel. At that point GetAmmoItem returns that upgrade.
            levels[ammo.bundleID] = 0;
            Assert.False(ItemOwnership.GetAmmoTypeOwnership(ammo.shortNameOfItem));
            levels[ammo.bundleID] = ammo.upgradeLevel;
            Assert.True(ItemOwnership.GetAmmoTypeOwnership(ammo.shortNameOfItem));
            Assert.Same(ammo, ItemOwnership.GetAmmoItem());
        }
    }
}
