/*
 * Checks two range widgets on bare GameObjects with frames stepped by hand: SimpleMovementHandler
 * moving, looping or ping-ponging along a direction, and ScoreFeedFade fading a SpriteText's
 * alpha.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RangeWidgetTests : EngineTest
    {
        /// <summary>
        /// Every mover goes right at 5 units a second, with a 1 s movementTime.
        /// </summary>
        static SimpleMovementHandler Mover(SimpleMovement kind)
        {
            var go = new GameObject("Mover");
            var mover = go.AddComponent<SimpleMovementHandler>();
            mover.movementType = kind;
            mover.movementDirection = Vector3.right;
            mover.movementSpeed = 5f;
            mover.movementTime = 1f;
            return mover;
        }

        [Fact]
        public void SimpleMovementMovesLoopsAndPingPongs()
        {
            SimpleMovementHandler move = Mover(SimpleMovement.Move), loop = Mover(SimpleMovement.Loop), pingPong = Mover(SimpleMovement.PingPong);
            // Forty frames of 0.02 s each are 0.8 s, so all three movers are at x = 4.
            PlayerLoop.Step(40);
            Assert.Equal(4f, move.transform.position.x, 2);
            Assert.Equal(4f, loop.transform.position.x, 2);
            Assert.Equal(4f, pingPong.transform.position.x, 2);

            // At 1.2 s Move goes on to 6, Loop starts again near 0 and PingPong is coming back.
            PlayerLoop.Step(20);
            Assert.Equal(6f, move.transform.position.x, 2);
            Assert.True(loop.transform.position.x < 1.5f, "a loop starts again from where it began");
            Assert.True(pingPong.transform.position.x < 4.5f, "a ping-pong turns back after its time");
        }

        [Fact]
        public void ScoreFeedFadesItsTextOutOverItsDuration()
        {
            var go = new GameObject("ScoreFeed");
            go.AddComponent<SpriteText>();
            var fade = go.AddComponent<ScoreFeedFade>();
            // With a 2 s fade, 50 frames (1 s) leave alpha at 0.5; by 110 frames it is at or below
            // 0, and ResetFeed sets it back to 1.
            fade.Init(2f);
            PlayerLoop.Step(50);
            Assert.Equal(0.5f, go.GetComponent<SpriteText>().Color.a, 2);
            PlayerLoop.Step(60);
            Assert.True(go.GetComponent<SpriteText>().Color.a <= 0f);
            fade.ResetFeed();
            Assert.Equal(1f, go.GetComponent<SpriteText>().Color.a);
        }
    }
}
