// Test support: one static engine world, reset before each test; xunit's parallel runs are off.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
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

        // The static fields of a game's classes as the process began (each taken the first time), put back before a test
        // starts that game: the Player starts one game a process, the tests many.
        static readonly Dictionary<FieldInfo, object> initialStatics = new Dictionary<FieldInfo, object>();
        protected static void ResetStatics(IEnumerable<Type> types)
        {
            foreach (var t in types)
            {
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    if (!initialStatics.TryGetValue(f, out var v)) initialStatics[f] = v = f.GetValue(null);
                    f.SetValue(null, v is IList && !(v is Array) ? Activator.CreateInstance(v.GetType()) : v);
                }
            }
        }

        protected static void Step(int frames = 1) => Player.GameHost.Step(frames);
        protected static void Wait(float seconds) => Player.GameHost.Wait(seconds);
    }
}
