using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MenuWidgetTests : EngineTest
    {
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

            pips.SetDifficulty(7);
            Assert.All(pips.pipsMain, p => Assert.Equal(Color.red, p.color));

            pips.SetDifficulty(1);
            Assert.All(pips.pipsBkg, p => Assert.Equal(Color.magenta, p.color));
            Assert.Equal(Color.magenta, pips.pipsMain[1].color);
            Assert.Equal(Color.clear, pips.pipsMain[2].color);

            pips.pipColours = new[] { Color.green };
            string log = Logged(() => pips.SetDifficulty(0));
            Assert.Contains("differing lengths", log);
            Assert.Equal(Color.magenta, pips.pipsBkg[0].color);
        }
    }
}
