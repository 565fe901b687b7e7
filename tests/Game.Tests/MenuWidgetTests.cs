/*
 * Builds single menu widgets on bare objects, without the game's start, and checks what they draw:
 * difficulty pips, a flashing button, the New icon's placement, selection text, a fading scratch,
 * an item's centre markers and highlight fuses. Each widget gets just the fields its test sets,
 * and animated ones advance through PlayerLoop.Step, so step counts fix how far each animation has
 * gone.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MenuWidgetTests : EngineTest
    {
        /// <summary>
        /// Makes count buttons, named name0, name1 and so on, under the parent in index order.
        /// </summary>
        static UIButton[] Pips(GameObject parent, string name, int count)
        {
            var pips = new UIButton[count];
            for (int i = 0; i < count; i++)
            {
                var go = new GameObject(name + i);
                go.transform.parent = parent.transform;
                pips[i] = go.AddComponent<UIButton>();
            }
            return pips;
        }

        [Fact]
        public void DifficultyPipsTakeTheLevelColourAndClearThoseAbove()
        {
            var go = new GameObject("Difficulty");
            var pips = go.AddComponent<DifficultyPipHandler>();
            pips.pipsBkg = Pips(go, "Bkg", 3);
            pips.pipsMain = Pips(go, "Main", 3);
            pips.pipColours = new[] { Color.green, Color.magenta, Color.red };

            // Level 7 with three colours paints every main pip with the last colour, red.
            pips.SetDifficulty(7);
            Assert.All(pips.pipsMain, p => Assert.Equal(Color.red, p.color));

            // Level 1 uses the second colour on every background pip and on main pips up to index
            // 1, and clears the main pips above.
            pips.SetDifficulty(1);
            Assert.All(pips.pipsBkg, p => Assert.Equal(Color.magenta, p.color));
            Assert.Equal(Color.magenta, pips.pipsMain[1].color);
            Assert.Equal(Color.clear, pips.pipsMain[2].color);

            // One colour for three pips makes the call log "differing lengths" and leave the pips
            // as the last call set them.
            pips.pipColours = new[] { Color.green };
            string log = Logged(() => pips.SetDifficulty(0));
            Assert.Contains("differing lengths", log);
            Assert.Equal(Color.magenta, pips.pipsBkg[0].color);
        }
    
        [Fact]
        public void AutoButtonFlashPulsesAndGivesBackItsAlpha()
        {
            var go = new GameObject("Flash");
            var button = go.AddComponent<UIButton>();
            button.SetColor(new Color(1, 1, 1, 0.8f));
            var flash = go.AddComponent<AutoButtonFlash>();
            // With a multiplier of 1, alpha is 0.5 after 25 steps and 1 after 50; destroying the
            // component puts back the 0.8 it found.
            flash.SetMult(1f);
            PlayerLoop.Step(25);
            Assert.Equal(0.5f, button.color.a, 2);
            PlayerLoop.Step(25);
            Assert.Equal(1f, button.color.a, 2);
            Object.Destroy(flash);
            PlayerLoop.Step();
            Assert.Equal(0.8f, button.color.a);
        }

        [Fact]
        public void NewIconsSitByTheirSize()
        {
            var icon = new GameObject("NewIcon");
            var handler = new GameObject("Button").AddComponent<NewIconHandler>();
            handler.newIcon = icon;
            // Each size gives a fixed local position and scale; Medium scales x to 0.65, Large to
            // 0.8.
            handler.PositionElement((int)NewIconHandler.size.Medium);
            Assert.Equal(new Vector3(-0.2018795f, 0.09111458f, 0), icon.transform.localPosition);
            Assert.Equal(0.65f, icon.transform.localScale.x);
            handler.PositionElement((int)NewIconHandler.size.Large);
            Assert.Equal(0.8f, icon.transform.localScale.x);
        }

        [Fact]
        public void SelectionHelperGivesTheTextBackWhenDisabled()
        {
            var text = new GameObject("Label").AddComponent<SpriteText>();
            text.Text = "M9";
            var helper = new GameObject("Helper").AddComponent<SelectionHelper>();
            // While selected, TextChange swaps the label; disabling the helper restores the old
            // text at once, and a step later the helper is destroyed.
            helper.Select();
            helper.TextChange(text, "SELECTED");
            Assert.True(helper.GetSelectionStatus());
            Assert.Equal("SELECTED", text.Text);
            helper.enabled = false;
            Assert.Equal("M9", text.Text);
            PlayerLoop.Step();
            Assert.False(helper);
        }

        [Fact]
        public void ScratchesGrowRedThenFadeAway()
        {
            var go = new GameObject("Scratch");
            // The object starts inactive so scratchObject is set before FadeScratch wakes;
            // activating it turns the scratch red.
            go.SetActive(false);
            var scratch = go.AddComponent<FadeScratch>();
            scratch.scratchObject = go.AddComponent<UIButton>();
            go.SetActive(true);
            Assert.Equal(Color.red, scratch.scratchObject.Color);
            // Within 12 steps the scratch grows past 1.5 on y, by 57 its alpha falls below half,
            // and by 107 the object is gone.
            PlayerLoop.Step(12);
            Assert.True(go.transform.localScale.y > 1.5f);
            PlayerLoop.Step(45);
            Assert.True(scratch.scratchObject.Color.a < 0.5f);
            PlayerLoop.Step(50);
            Assert.False(go);
        }

        [Fact]
        public void ItemInfoRecentresOnlyOnMarkersFurtherOut()
        {
            var item = new GameObject("gunParent_M9").AddComponent<ItemInfo>();
            item.weaponStart = new GameObject("Start").transform;
            item.weaponEnd = new GameObject("End").transform;
            // The weapon spans x from -1 to 3: a marker at 0 lies inside and leaves CheckCentre
            // false, while one at -3 lies outside and makes it true, with the centre's y at 0.
            item.weaponStart.localPosition = new Vector3(-1, 0, 0);
            item.weaponEnd.localPosition = new Vector3(3, 0, 0);

            var inside = new GameObject("MarkerStart").transform;
            inside.localPosition = new Vector3(0, 0, 0);
            item.AddMarker(inside);
            Assert.False(item.CheckCentre());

            var outside = new GameObject("MarkerStart").transform;
            outside.localPosition = new Vector3(-3, 0, 0);
            item.AddMarker(outside);
            Assert.True(item.CheckCentre());
            Assert.Equal(0f, item.GetMyCentre().y);
        }
    
        [Fact]
        public void HighlightFusesRunAroundTheButton()
        {
            // High quality on a device not marked low memory gives two fuses; quality 1 gives one.
            GlobalControl.RENDERQUALITY = 3;
            GlobalControl.LOWMEMORYDEVICE = false;
            var go = new GameObject("Button");
            go.AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
            var highlight = go.AddComponent<HighlightButton>();
            PlayerLoop.Step(3);
            Assert.Equal(2, go.transform.childCount);
            Transform fuse = go.transform.GetChild(0);
            // The first fuse starts at the top-left corner of the 2 by 1 collider, at half its
            // size on each axis.
            Assert.Equal(new Vector3(-1, 0.5f, 0), fuse.localPosition);
            PlayerLoop.Step(50);
            // After 50 steps the fuse has turned a corner and still lies on an edge of that box.
            Assert.True(highlight.phase > 0, "a fuse that reaches a corner turns to the next side");
            Vector3 p = fuse.localPosition;
            Assert.True(Mathf.Approximately(Mathf.Abs(p.x), 1) || Mathf.Approximately(Mathf.Abs(p.y), 0.5f), "fuses stay on the border");

            GlobalControl.RENDERQUALITY = 1;
            var low = new GameObject("LowButton");
            low.AddComponent<BoxCollider>();
            low.AddComponent<HighlightButton>();
            PlayerLoop.Step(3);
            Assert.Equal(1, low.transform.childCount);
        }
    }
}
