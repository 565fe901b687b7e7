using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DealerTests : EngineTest
    {
        MenuInterface menu;
        DealerManager dealer;

        void ReachMenu()
        {
            Levels.PlaceLoadedLevels();
            Application.LoadLevel("Init");
            Assert.True(PlayerLoop.StepUntil(() => MenuInterface.selfReference && MenuInterface.selfReference.gameIsReady && !GlobalControl.isLoading, 600));
            menu = MenuInterface.selfReference;
            GlobalControl.RENDERQUALITY = 3;
            GlobalControl.FREEWEAPON = null;
            GlobalControl.SALEWEAPON = null;
            GlobalControl.PACKWEAPONS = null;
        }

        /// <summary>Opens the dealer as the simulator's store button does, and waits for its cases.</summary>
        void OpenDealer()
        {
            GlobalControl.SetGameMode(GameMode.Simulator);
            menu.SimStore();
            Assert.True(PlayerLoop.StepUntil(() => (dealer = Object.FindObjectOfType<DealerManager>()) && dealer.GetCaseInFocus() != null, 200));
            PlayerLoop.Step(5);
        }

        static T UI<T>(string path) where T : Component { return GameObject.Find("UI-Master").transform.Find(path).GetComponent<T>(); }

        [Fact]
        public void TheDealerOpensOnTheActiveWeaponsCase()
        {
            ReachMenu();
            Weapon[] latest = PackHandler.GetLatestPackWeapons();
            GlobalControl.SELFREFERENCE.SetActiveWeapon(latest[1]);
            OpenDealer();
            Assert.Equal(GameMode.Dealer, GlobalControl.CURRENTGAMEMODE);
            Assert.Same(latest[1], dealer.GetCaseInFocus().myWeapon);
            Assert.Equal(latest[1].nameOfItem, menu.dealerWeaponNameStrip.Text);
            Assert.True(UI<UIScrollList>("DealerUI/DEALER_BottomPanel/ScrollList_DealerCategory").Count > 0);
        }
    
        static int ActiveIndex(DealerManager dealer)
        {
            return (int)typeof(DealerManager).GetField("activeIndex", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dealer);
        }

        [Fact]
        public void SaleAndGiftModesShowTheirOneWeapon()
        {
            ReachMenu();
            GlobalControl.SELFREFERENCE.SetActiveWeapon(GlobalControl.weapon_M9);
            GlobalControl.SALEWEAPON = GlobalControl.weapon_AWSM;
            OpenDealer();
            Assert.Same(GlobalControl.weapon_AWSM, dealer.GetCaseInFocus().myWeapon);
            Assert.Equal((GlobalControl.weapon_AWSM.priceOfItem / 2).ToString(), UI<SpriteText>("DealerUI/DEALER_BottomPanel/BtnStandWpnInfo/DEALER_ButtonGroup/DEALER_BuyCash/DEALER_MoneyCost").Text);
            Assert.Equal(0, UI<UIScrollList>("DealerUI/DEALER_BottomPanel/ScrollList_DealerCategory").Count);
        }

        [Fact]
        public void BrowsingSortsByPackAndCategoryAndStopsAtTheEnds()
        {
            ReachMenu();
            GlobalControl.SELFREFERENCE.SetActiveWeapon(GlobalControl.weapon_AWSM);
            OpenDealer();
            Assert.Equal(0, ActiveIndex(dealer));
            var categories = UI<UIScrollList>("DealerUI/DEALER_BottomPanel/ScrollList_DealerCategory");
            Assert.Equal(5, categories.Count);
            Assert.Equal(WeaponType.Standard, categories.GetItem(0).Data);

            dealer.StartCoroutine(dealer.CreateCategoryList(SortingType.Category));
            PlayerLoop.Step(2);
            Assert.Equal(new object[] { WeaponType.SMG, WeaponType.Pistol, WeaponType.Shotgun, WeaponType.Assault, WeaponType.Rifle },
                new[] { 0, 1, 2, 3, 4 }.Select(i => categories.GetItem(i).Data));

            ((UIControl)categories.GetItem(1)).Press();
            Assert.True(PlayerLoop.StepUntil(() => dealer.GetCaseInFocus().myWeapon.weaponType == WeaponType.Pistol, 200));
            Assert.All(UI<UIScrollList>("DealerUI/DEALER_BottomPanel/ScrollList_DealerWeapons") is UIScrollList guns ? Enumerable.Range(0, guns.Count).Select(i => guns.GetItem(i).Data) : null,
                weapon => Assert.Equal(WeaponType.Pistol, ((Weapon)weapon).weaponType));

            dealer.PrevCase();
            Assert.Equal(0, ActiveIndex(dealer));
            PlayerLoop.Step(30);
            dealer.GetComponent<DealerInputManager>().LockInput(true);
            dealer.NextCase();
            Assert.Equal(0, ActiveIndex(dealer));
            dealer.GetComponent<DealerInputManager>().LockInput(false);
            dealer.NextCase();
            Assert.Equal(1, ActiveIndex(dealer));
        }

        [Fact]
        public void SwipesAndPinchesPassTheirThresholds()
        {
            ReachMenu();
            GlobalControl.SELFREFERENCE.SetActiveWeapon(GlobalControl.weapon_AWSM);
            OpenDealer();
            PlayerLoop.Step(40);
            var caseCollider = new GameObject("CaseCollider") { tag = "WeaponCollider" };
            caseCollider.transform.position = GameObject.Find("DealerCamera").transform.position + GameObject.Find("DealerCamera").transform.forward * 5;
            caseCollider.transform.rotation = GameObject.Find("DealerCamera").transform.rotation;
            caseCollider.AddComponent<BoxCollider>().size = new Vector3(50, 50, 1);

            void Touch(TouchPhase phase, float x) { Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, 384) } }; PlayerLoop.Step(); }
            Touch(TouchPhase.Began, 600);
            Touch(TouchPhase.Moved, 450);
            Assert.Equal(0, ActiveIndex(dealer));
            Touch(TouchPhase.Moved, 300);
            Assert.Equal(1, ActiveIndex(dealer));
            Input.touches = new Touch[0];
            PlayerLoop.Step(40);

            void Pinch(float apart) { Input.touches = new[] { new Touch { position = new Vector2(512 - apart, 384) }, new Touch { position = new Vector2(512 + apart, 384) } }; PlayerLoop.Step(); }
            Pinch(100);
            Pinch(120);
            Assert.False(dealer.GetFullscreenState());
            Pinch(130);
            PlayerLoop.Step(20);
            Assert.True(dealer.GetFullscreenState());
            Input.touches = new Touch[0];
        }
    }
}
