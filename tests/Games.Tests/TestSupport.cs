// Test support: one static engine world, reset before each test; xunit's parallel runs are off.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Games.Tests
{
    public abstract class EngineTest : IDisposable
    {
        protected readonly List<string> Logs = new List<string>();

        protected EngineTest()
        {
            Host.Reset();
            Session.Reset();
            Session.Log = s => Logs.Add(s);
            Host.LogHandler = (type, text) => Logs.Add((type == LogType.Log ? "" : type + ": ") + text);
        }

        public void Dispose() { Host.LogHandler = null; Session.Log = Console.WriteLine; }

        // A scene object built the way a scene loads: Awake waits until the set-up is done.
        protected static T Make<T>(string name = null, Action<T> setUp = null) where T : Component
        {
            T c = null;
            Host.Build(() => { c = new GameObject(name ?? typeof(T).Name).AddComponent<T>(); setUp?.Invoke(c); });
            return c;
        }

        protected static void Step(int frames = 1) => Player.GameHost.Step(frames);
        protected static void Wait(float seconds) => Player.GameHost.Wait(seconds);
    }
}
