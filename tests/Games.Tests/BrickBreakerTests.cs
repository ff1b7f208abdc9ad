// Brick breaker (clusters BP and BS): the game loaded through the Player's set-up, from the menu scene to the gameplay scene.
using System.Linq;
using Player;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Games.Tests
{
    public class BrickBreakerTests : EngineTest
    {
        readonly ITestOutputHelper output;
        public BrickBreakerTests(ITestOutputHelper o) { output = o; }

        [Fact]
        public void Diag()
        {
            GameHost.Start("brickbreaker");
            Wait(6);
            var lm0 = Object.FindObjectOfType<LevelMag>();
            foreach (Transform t in lm0._CurPattern) output.WriteLine(t.name + " " + t.position + " " + t.localScale + " " + t.GetComponent<Collider>()?.bounds);
            GameHost.Tap(384, 700);
            for (int k = 0; k < 30; k++) { Step(); var b = Object.FindObjectOfType<Ball>(); output.WriteLine("f" + k + " " + b?.transform.position + " blocks=" + lm0._CurPattern.childCount); }
            for (int i = 0; i < 30; i++)
            {
                Wait(1);
                var p = Object.FindObjectOfType<Paddle>();
                var balls = Object.FindObjectsOfType<Ball>();
                var lm = Object.FindObjectOfType<LevelMag>();
                output.WriteLine($"t={i} lives={p?.miLife} balls={balls.Length} {string.Join(",", balls.Select(b => b.transform.position + " v" + b.GetComponent<Rigidbody>().velocity))} blocks={lm?._CurPattern.childCount} state={DALVORIXLevelHandler.mInstance._eGameStates} scr={GameHandler.mInstance?._MainScreen.mcurGUIItemsManager?.name}");
            }
            foreach (var l in Logs.Where(l => !l.Contains("Timer") && !l.Contains("UpdateScore")).Take(10)) output.WriteLine(l);
        }
    }
}
