// Engine stand-in: the host API the Player and the tests use to play the engine's part (frames, input, clicks, pause, scenes, reset).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Implemented by the parts of the stand-in that the frame loop drives (physics, pointer messages).
    internal static partial class EngineHooks
    {
        static partial void PhysicsStep();
        static partial void PointerMessages();
        internal static void FixedStep() => PhysicsStep();
        internal static void BeforeUpdate() => PointerMessages();
    }

    // What a plain holder does when the host clicks its object (a UI Button raises onClick).
    internal interface IHostClickable { void HostClick(); }

    public static class Host
    {
        public static Action<LogType, string> LogHandler;
        public static event Action Resetting;
        public static bool QuitRequested => Application.quitRequested;
        public static IReadOnlyList<string> OpenedUrls => Application.openedUrls;
        public static IReadOnlyList<string> GuiLabels => GUI.labels;

        public static void Reset()
        {
            Resetting?.Invoke();
            World.Reset(); Time.Reset(); Input.Reset(); SceneManager.Reset(); Random.InitState(0); EngineHooks.ResetPhysics();
            PlayerPrefs.values.Clear(); Resources.registered.Clear();
            Application.openedUrls.Clear(); Application.quitRequested = false;
            Visibility.Reset();
            Screen.width = 1080; Screen.height = 1920;
        }

        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        public static void RegisterScene(string name, int buildIndex, Action build) => SceneManager.registry.Add((name, buildIndex, build));
        public static void LoadScene(string name) => SceneManager.Load(name, LoadSceneMode.Single);
        public static void RegisterResource(string path, Object asset) => Resources.registered[path] = asset;

        // Builds an asset (a prefab): it lives outside the scene, gets no messages, and Instantiate makes live copies of it.
        public static GameObject Prefab(string name, Action<GameObject> build = null)
        {
            World.buildingAsset++;
            try { var go = new GameObject(name); build?.Invoke(go); return go; }
            finally { World.buildingAsset--; }
        }
        // Builds scene objects whose Awake waits until all of them are set up, as for objects loaded with a scene.
        public static void Build(Action build)
        {
            World.BeginDefer();
            try { build(); }
            finally { World.EndDefer(); }
        }

        public static Object Placeholder(Type type, string name)
        {
            if (type == typeof(GameObject)) return Prefab(name);
            if (typeof(Component).IsAssignableFrom(type)) { var go = Prefab(name); return go.GetComponent(type) ?? go.AddComponent(type); }
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        public static void Step(int frames = 1) { for (int i = 0; i < frames && !Application.quitRequested; i++) World.Frame(); }

        public static void PointerDown(float x, float y) => Input.SetPointer(new Vector2(x, y), true);
        public static void PointerMove(float x, float y) => Input.MovePointer(new Vector2(x, y));
        public static void PointerUp(float x, float y) => Input.SetPointer(new Vector2(x, y), false);
        // A second finger held at that point from the next frame (null lifts it).
        public static void SecondTouch(Vector2? p) => Input.SetSecondTouch(p);
        public static void KeyDown(KeyCode key) => Input.SetKey(key, true);
        public static void KeyUp(KeyCode key) => Input.SetKey(key, false);
        public static void SetAcceleration(Vector3 a) => Input.acceleration = a;

        // Clicks the active object of that name as the engine would deliver it; false when none is there.
        public static bool Click(string objectName)
        {
            var go = World.Live().LastOrDefault(g => g.name == objectName && g.activeInHierarchy);
            if (go == null) return false;
            // The engine delivers input in a frame whose Start calls have run.
            World.RunStarts();
            var data = new PointerEventData();
            EventSystem.current.currentSelectedGameObject = go;
            foreach (var c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (c is IPointerClickHandler h) h.OnPointerClick(data);
                if (c is IHostClickable b) b.HostClick();
            }
            if (go.components.Any(c => c is Collider col && col.enabled || c is Collider2D col2 && col2.enabled))
                foreach (var m in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" }) go.SendMessage(m, SendMessageOptions.DontRequireReceiver);
            Step();
            EventSystem.current.currentSelectedGameObject = null;
            return true;
        }

        public static void ApplicationPause(bool paused) => SendToAll("OnApplicationPause", paused);
        public static void ApplicationFocus(bool focused) => SendToAll("OnApplicationFocus", focused);
        static void SendToAll(string message, object value)
        {
            foreach (var go in World.Live().ToArray())
                foreach (var c in go.components.OfType<MonoBehaviour>().ToArray())
                    if (!c.destroyed && c.isActiveAndEnabled) World.Send(c, message, value);
        }
    }
}
