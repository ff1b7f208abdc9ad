using System;
using System.Linq;
using System.Reflection;
using Player;
using TorbeVan;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Games.Tests
{
    public class TorbeVanTests : EngineTest
    {
        readonly ITestOutputHelper output;
        public TorbeVanTests(ITestOutputHelper o) { output = o; }

        static GameController Gc => GameController.Instance;
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

        static void Flick(float x = 540, float fromY = 300, float toY = 900)
        {
            Host.PointerDown(x, fromY); Step(); Host.PointerMove(x, toY); Step(); Host.PointerUp(x, toY); Step();
        }

        [Fact]
        public void Scratch()
        {
            GameHost.Start("torbevan");
            Wait(4.5f);
            output.WriteLine("state " + CanvasUIController.Instance.canvasState + " turn " + Field<int>(Gc, "arcadeTurnCount") + " lives " + Gc.GetGameLives() + " ball " + Gc.ball.transform.position + " cam " + Camera.main.transform.position);
            Wait(1.5f);
            output.WriteLine("cam " + Camera.main.transform.position + " fwd " + Camera.main.transform.forward);
            Flick();
            for (int i = 0; i < 12; i++) { Step(5); output.WriteLine("ball " + Gc.ball.transform.position + " v " + Gc.ball.GetComponent<Rigidbody>().velocity); }
            output.WriteLine("score " + Gc.gameScore);
            foreach (var l in Logs) output.WriteLine(l);
        }
    }
}
