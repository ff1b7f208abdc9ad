// FruitSalad: the round as the Player joins it, driven by taps that throw knives.
using System;
using System.Linq;
using FruitSalad.Gameplay;
using FruitSalad.Gameplay.Spawnables;
using FruitSalad.Managers;
using Player;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Games.Tests
{
    public class FruitSaladTests : EngineTest
    {
        readonly ITestOutputHelper output;
        public FruitSaladTests(ITestOutputHelper o) { output = o; GameHost.Start("fruitsalad"); }

        static FS_GameManager Game => FS_GameManager.Instance;

        [Fact]
        public void Scratch()
        {
            Wait(5.5f);
            output.WriteLine("started " + Game.IsGameStarted + " t=" + Time.time);
            for (int i = 0; i < 40; i++)
            {
                Step(3);
                var live = UnityEngine.Object.FindObjectsOfType<FS_Spawnables>();
                output.WriteLine(Time.time.ToString("0.00") + " " + string.Join(" ", live.Select(s => s.name + s.transform.position.ToString())));
                var knives = UnityEngine.Object.FindObjectsOfType<FS_Knife>();
                output.WriteLine("   knives " + string.Join(" ", knives.Select(k => k.name + (k.IsLocked ? "*" : "") + k.transform.position)));
                var fruit = live.FirstOrDefault(s => s is FS_Fruit && s.transform.position.y > -2 && Mathf.Abs(s.transform.position.x) < 2);
                if (fruit != null)
                {
                    var p = Camera.main.WorldToScreenPoint(fruit.transform.position + Vector3.down * 1.5f);
                    output.WriteLine("   tap at " + p);
                    GameHost.Tap(p.x, p.y);
                }
            }
            output.WriteLine("score " + Game.PlayerScore);
            foreach (var l in Logs) output.WriteLine(l);
        }
    }
}
