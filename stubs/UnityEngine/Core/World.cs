// Engine stand-in: the one static world: objects, the frame loop, messages, coroutines, Invoke, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int buildingAsset;
        internal static int deferAwake;
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Reset()
        {
            // Tearing the world down disables what is live, as unloading a scene does, so handlers a game hung on static events go.
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        if (c.awoken && !c.destroyed && (!(c is Behaviour b) || b.enabled)) Send(c, "OnDisable");
            foreach (var go in objects.ToArray()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); pendingAwake.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            buildingAsset = 0; deferAwake = 0;
        }

        internal static void Register(GameObject go) { if (!go.isAsset) objects.Add(go); }
        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed).ToArray();

        internal static IEnumerable<Object> Find(Type type, bool includeInactive)
        {
            foreach (var go in Live())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour b) || b.enabled)) yield return c;
            }
        }

        // ---- components and activation ----
        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.transformComponent is RectTransform)) ReplaceTransform(go);
                return go.transformComponent;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectValue = go;
            Serializer.FillDefaults(c);
            go.components.Add(c);
            if (!go.isAsset) Wake(c);
            return c;
        }

        static void ReplaceTransform(GameObject go)
        {
            var old = go.transformComponent;
            var rt = new RectTransform { gameObjectValue = go };
            rt.localPosition = old.localPosition; rt.localRotation = old.localRotation; rt.localScale = old.localScale;
            rt.parentValue = old.parentValue;
            if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = rt;
            foreach (var ch in old.children) { ch.parentValue = rt; rt.children.Add(ch); }
            go.components[go.components.IndexOf(old)] = rt;
            go.transformComponent = rt;
        }

        static void Wake(Component c)
        {
            if (deferAwake > 0) { pendingAwake.Add(c); return; }
            if (!c.gameObjectValue.activeInHierarchy || c.awoken) return;
            c.awoken = true;
            Send(c, "Awake");
            if (!c.destroyed && (!(c is Behaviour b) || b.enabled) && c.gameObjectValue.activeInHierarchy) Send(c, "OnEnable");
        }

        internal static void BeginDefer() => deferAwake++;
        internal static void EndDefer()
        {
            if (--deferAwake > 0) return;
            var list = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (var c in list) if (!c.destroyed) Wake(c);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset) return;
            foreach (var c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (nowActive)
                {
                    if (!c.awoken) Wake(c);
                    else if (!(c is Behaviour b) || b.enabled) Send(c, "OnEnable");
                }
                else if (c.awoken)
                {
                    if (!(c is Behaviour b) || b.enabled) Send(c, "OnDisable");
                    if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
                }
            }
            foreach (var ch in go.transformComponent.children.ToArray())
                if (ch.gameObject.activeSelfValue) ActiveChanged(ch.gameObject, nowActive);
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name, object arg)
        {
            var key = (type, name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                         .OrderBy(x => x.GetParameters().Length == (arg == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
                methods[key] = m;
            }
            return m;
        }

        internal static bool Send(Component c, string name, object arg = null) => Invoke(c, name, arg, false);
        internal static bool Invoke(Component c, string name, object arg, bool fromSendMessage)
        {
            var m = FindMethod(c.GetType(), name, arg);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                var result = m.Invoke(c, args);
                if (result is IEnumerator e && c is MonoBehaviour mb && !mb.destroyed) StartCoroutine(mb, e, name);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (ArgumentException ex) { Debug.LogException(ex); }
            return true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            var co = new Coroutine { Owner = owner, Root = routine, MethodName = methodName };
            co.Stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                co.Done = true;
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines.Where(c => c.Owner == owner && which(c)).ToArray()) { co.Done = true; coroutines.Remove(co); }
        }

        static void Advance(Coroutine co)
        {
            while (!co.Done)
            {
                var top = co.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(co); return; }
                if (co.Done) return;
                if (!more)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.Stack.Push(nested); continue; }
                co.Waiting = y;
                if (y is WaitForSeconds w) co.WaitUntilTime = Time.time + w.Seconds;
                return;
            }
        }
        static void Finish(Coroutine co) { co.Done = true; coroutines.Remove(co); }

        static bool Ready(Coroutine co, string phase)
        {
            switch (co.Waiting)
            {
                case WaitForEndOfFrame _: return phase == "end";
                case WaitForFixedUpdate _: return phase == "fixed";
                case WaitForSeconds _: return phase == "update" && Time.time >= co.WaitUntilTime;
                case CustomYieldInstruction c: return phase == "update" && !c.keepWaiting;
                case Coroutine other: return phase == "update" && other.Done;
                case AsyncOperation op: return phase == "update" && op.isDone;
                default: return phase == "update";
            }
        }

        static void RunCoroutines(string phase)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.Done || co.Owner.destroyed || !Ready(co, phase)) continue;
                co.Waiting = null;
                Advance(co);
            }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
            => invokes.Add((owner, method, Time.time + time, repeat));
        internal static void CancelInvoke(MonoBehaviour owner, string method)
            => invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method)
            => invokes.Any(i => i.owner == owner && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var inv in invokes.OrderBy(i => i.at).ToArray())
            {
                if (inv.at > Time.time || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (inv.owner.destroyed) continue;
                if (inv.repeat > 0f) invokes.Add((inv.owner, inv.method, inv.at + inv.repeat, inv.repeat));
                if (!Send(inv.owner, inv.method)) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            // An asset is destroyed at once here, where Unity refuses to Destroy assets and logs
            // that this is not permitted.
            if (obj is GameObject g && g.isAsset || obj is Component c0 && c0.gameObject.isAsset) { DestroyNow(obj); return; }
            destroys.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var ch in go.transformComponent.children.ToArray()) DestroyNow(ch.gameObject);
                bool active = go.activeInHierarchy;
                // As in the engine, every component's OnDestroy runs while the others are still there.
                var comps = go.components.ToArray();
                foreach (var c in comps) DestroyComponent(c, active, false);
                foreach (var c in comps) MarkDestroyed(c);
                go.destroyed = true;
                go.transformComponent.parentValue?.children.Remove(go.transformComponent);
                objects.Remove(go);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c) { DestroyComponent(c, c.gameObject.activeInHierarchy); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active, bool mark = true)
        {
            if (c.destroyed) return;
            if (c.awoken && active && (!(c is Behaviour b) || b.enabled)) Send(c, "OnDisable");
            if (c.awoken) Send(c, "OnDestroy");
            if (mark) MarkDestroyed(c);
        }

        static void MarkDestroyed(Component c)
        {
            if (c.destroyed) return;
            c.destroyed = true;
            if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); CancelInvoke(mb, null); }
        }

        static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
            {
                if (d.at > Time.time) continue;
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        // ---- the frame ----
        internal static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            while (Time.fixedTimeValue + Time.fixedDeltaTime <= Time.time + 1e-6f)
            {
                Time.fixedTimeValue += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate", false);
                EngineHooks.FixedStep();
                RunCoroutines("fixed");
                Time.inFixedStep = false;
            }
            EngineHooks.BeforeUpdate();
            RunStarts();
            Broadcast("Update", true);
            RunInvokes();
            RunCoroutines("update");
            Broadcast("LateUpdate", true);
            GUI.labels.Clear();
            // OnGUI runs once per frame here, where Unity calls it at least twice, for layout and
            // repaint, and again for each input event.
            Broadcast("OnGUI", true);
            Visibility.Update();
            RunCoroutines("end");
            RunDestroys();
            SceneManagement.SceneManager.ProcessPending();
        }

        // Start, before the first update, for each live behaviour that has not had it.
        internal static void RunStarts()
        {
            foreach (var mb in Behaviours()) if (!mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.started = true; Send(mb, "Start"); }
        }

        static List<MonoBehaviour> Behaviours()
            => objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void Broadcast(string message, bool needStarted)
        {
            foreach (var mb in Behaviours())
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && (!needStarted || mb.started) && mb.awoken)
                {
                    if (!needStarted && !mb.started) { mb.started = true; Send(mb, "Start"); }
                    Send(mb, message);
                }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return Serializer.CloneAsset(original);
            var map = new Dictionary<Object, Object>();
            BeginDefer();
            try
            {
                var copy = CloneTree(srcGo, map);
                copy.name = srcGo.name + "(Clone)";
                var t = copy.transform; var st = srcGo.transform;
                // Fields first: copying the Transform's would undo the placing below.
                foreach (var pair in map) if (pair.Value is Component c) Serializer.CopyFields(pair.Key, c, map);
                if (parent != null) t.SetParent(parent, false);
                if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
                else if (parent != null && worldSpace) { t.position = st.position; t.rotation = st.rotation; }
            }
            finally { EndDefer(); }
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelfValue = src.activeSelfValue;
            map[src] = go;
            if (src.transformComponent is RectTransform) ReplaceTransform(go);
            map[src.transformComponent] = go.transformComponent;
            go.transformComponent.localPosition = src.transformComponent.localPosition;
            go.transformComponent.localRotation = src.transformComponent.localRotation;
            go.transformComponent.localScale = src.transformComponent.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObjectValue = go;
                if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
                go.components.Add(nc);
                map[c] = nc;
                if (!go.isAsset) pendingAwake.Add(nc);
            }
            foreach (var ch in src.transformComponent.children)
            {
                var cc = CloneTree(ch.gameObject, map);
                cc.transformComponent.parentValue = go.transformComponent;
                go.transformComponent.children.Add(cc.transformComponent);
            }
            return go;
        }
    }
}
