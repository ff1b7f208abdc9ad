// Engine stand-in: OnBecameVisible / OnBecameInvisible, sent to the scripts of a renderer's object when the
// renderer's position comes into or leaves the view of any enabled camera (checked once a frame, after LateUpdate).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Visibility
    {
        static readonly Dictionary<Type, bool> receivers = new Dictionary<Type, bool>();
        static readonly HashSet<Renderer> visible = new HashSet<Renderer>();

        internal static void Reset() => visible.Clear();

        internal static void Update()
        {
            visible.RemoveWhere(r => r.destroyed);
            List<Camera> cameras = null;
            foreach (var go in World.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                var renderer = go.components.OfType<Renderer>().FirstOrDefault();
                if (renderer == null || !go.components.Any(Receives)) continue;
                // As in the engine, an object is first seen by a frame's rendering, after its scripts have started.
                if (go.components.OfType<MonoBehaviour>().Any(mb => mb.enabled && !mb.started)) continue;
                cameras ??= World.objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<Camera>()).Where(c => c.enabled).ToList();
                bool now = renderer.enabled && cameras.Any(c => Sees(c, go.transform.position));
                if (now == visible.Contains(renderer)) continue;
                if (now) visible.Add(renderer); else visible.Remove(renderer);
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (!mb.destroyed) World.Send(mb, now ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }

        static bool Receives(Component c)
        {
            if (!(c is MonoBehaviour)) return false;
            var t = c.GetType();
            if (!receivers.TryGetValue(t, out bool has))
                receivers[t] = has = World.FindMethod(t, "OnBecameVisible", null) != null || World.FindMethod(t, "OnBecameInvisible", null) != null;
            return has;
        }

        static bool Sees(Camera camera, Vector3 position)
        {
            var p = camera.WorldToScreenPoint(position);
            return p.z >= camera.nearClipPlane && p.z <= camera.farClipPlane && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
        }
    }
}
