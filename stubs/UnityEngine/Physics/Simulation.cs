// Engine stand-in: the plain physics step (bodies, overlaps by collider bounds, push-out, trigger and collision messages) and the queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // What the step needs of a Rigidbody or a Rigidbody2D.
    internal interface IPhysicsBody
    {
        /// <summary>
        /// Each physics step gathers live bodies, wheel colliders and enabled colliders from
        /// World.objects, drives the wheels, then integrates every body. It tests each collider
        /// that has a body against later colliders of the same dimension and records trigger and
        /// solid pairs, keyed by both instance IDs in ascending order. Solid pairs are pushed apart
        /// and their closing velocity removed in up to 24 passes, while one-way platforms are
        /// filtered through passing sets carried into the next step. Comparing the new pair table
        /// with the last step's gives Enter, Stay and Exit messages for both sides and their
        /// bodies' objects.
        /// </summary>
        bool Is2D { get; }
        bool Dynamic { get; }
        float InverseMass { get; }
        Vector3 Velocity { get; set; }
        Vector3 MaskMove(Vector3 move);
        void Integrate(float dt);
    }

    // A collider in world space: an axis-aligned box (a rotated box by its bounds, or in its own frame against a box turned
    // alike) or a sphere/circle. 2D shapes use x and y only.
    internal struct PhysicsShape
    {
        const float Touch = 1e-4f;
        public bool round;
        public Vector3 center, extents, half;
        public Quaternion rotation;
        public float radius;
        public int dims;

        public Bounds bounds => round ? new Bounds(center, new Vector3(2f * radius, 2f * radius, dims == 2 ? 0f : 2f * radius)) : new Bounds(center, extents * 2f);

        public static PhysicsShape Box(Transform t, Vector3 center, Vector3 size, int dims)
        {
            var s = t.lossyScale;
            var half = new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)) * 0.5f;
            var e = Spread(t.rotation, half);
            if (dims == 2) e.z = 0f;
            return new PhysicsShape { center = t.TransformPoint(center), extents = e, half = half, rotation = t.rotation, dims = dims };
        }

        // The half-size along the axes of a box of half-size h turned by r.
        static Vector3 Spread(Quaternion r, Vector3 h)
        {
            Vector3 ax = r * new Vector3(h.x, 0f, 0f), ay = r * new Vector3(0f, h.y, 0f), az = r * new Vector3(0f, 0f, h.z);
            return new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
        }

        public static PhysicsShape Round(Transform t, Vector3 center, float radius, int dims)
        {
            var s = t.lossyScale;
            float scale = Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            if (dims == 3) scale = Math.Max(scale, Math.Abs(s.z));
            return new PhysicsShape { round = true, center = t.TransformPoint(center), radius = Math.Abs(radius) * scale, dims = dims };
        }

        Vector3 Flat(Vector3 v) { if (dims == 2) v.z = 0f; return v; }

        public bool Contains(Vector3 p)
        {
            if (round) return Flat(p - center).sqrMagnitude <= radius * radius;
            for (int i = 0; i < dims; i++) if (Math.Abs(p[i] - center[i]) > extents[i]) return false;
            return true;
        }

        // Distance along a unit direction to the surface; inside is true (and distance 0) when the origin is within the shape.
        public bool RayCast(Vector3 o, Vector3 d, out float distance, out Vector3 normal, out bool inside)
        {
            distance = 0f; normal = Vector3.zero; inside = Contains(o);
            if (inside) return true;
            if (round)
            {
                var m = Flat(o - center); d = Flat(d);
                float a = d.sqrMagnitude, b = Vector3.Dot(m, d), c = m.sqrMagnitude - radius * radius;
                float disc = b * b - a * c;
                if (a < 1e-12f || disc < 0f) return false;
                distance = (-b - (float)Math.Sqrt(disc)) / a;
                if (distance < 0f) return false;
                normal = Flat(o + d * distance - center).normalized;
                return true;
            }
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1; float sign = 0f;
            for (int i = 0; i < dims; i++)
            {
                float lo = center[i] - extents[i], hi = center[i] + extents[i];
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo || o[i] > hi) return false; continue; }
                float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                if (t1 > tMin) { tMin = t1; axis = i; sign = d[i] > 0f ? -1f : 1f; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            if (tMax < 0f || axis < 0) return false;
            distance = tMin;
            normal[axis] = sign;
            return true;
        }

        // Whether a and b touch or overlap; normal points from b towards a, depth is how far they overlap along it.
        public static bool Overlap(PhysicsShape a, PhysicsShape b, out Vector3 normal, out float depth)
        {
            normal = Vector3.up; depth = 0f;
            var d = a.Flat(a.center - b.center);
            if (!a.round && !b.round)
            {
                // Two 3D boxes whose axes lie along each other's (turned alike, or by quarter turns) meet as oriented boxes
                // do, in a's frame.
                var toA = Quaternion.Inverse(a.rotation);
                var inA = Spread(toA * b.rotation, b.half);
                // Only 3D boxes can take the oriented test; a turned 2D box always meets others by
                // its axis-aligned bounds and so collides over more area than the box itself,
                // unlike Unity, which tests 2D boxes as turned.
                bool alike = a.dims == 3 && inA.x + inA.y + inA.z <= (b.half.x + b.half.y + b.half.z) * 1.0001f;
                Vector3 ea = alike ? a.half : a.extents, eb = alike ? inA : b.extents;
                if (alike) d = toA * d;
                depth = float.PositiveInfinity;
                int axis = 1;
                for (int i = 0; i < a.dims; i++)
                {
                    float o = ea[i] + eb[i] - Math.Abs(d[i]);
                    if (o < depth) { depth = o; axis = i; }
                }
                normal = Vector3.zero;
                normal[axis] = d[axis] >= 0f ? 1f : -1f;
                if (alike) normal = a.rotation * normal;
            }
            else if (a.round && b.round)
            {
                float dist = d.magnitude;
                depth = a.radius + b.radius - dist;
                if (dist > 1e-6f) normal = d / dist;
            }
            else if (a.round) depth = RoundBox(a, b, out normal);
            else { depth = RoundBox(b, a, out normal); normal = -normal; }
            return depth >= -Touch;
        }

        // Normal from the box towards the round shape; the depth of their overlap.
        static float RoundBox(PhysicsShape r, PhysicsShape box, out Vector3 normal)
        {
            var q = r.center;
            for (int i = 0; i < box.dims; i++) q[i] = Mathf.Clamp(q[i], box.center[i] - box.extents[i], box.center[i] + box.extents[i]);
            var d = r.Flat(r.center - q);
            float dist = d.magnitude;
            if (dist > 1e-6f) { normal = d / dist; return r.radius - dist; }
            float pen = float.PositiveInfinity; int axis = 1;
            for (int i = 0; i < box.dims; i++)
            {
                float p = box.extents[i] - Math.Abs(r.center[i] - box.center[i]);
                if (p < pen) { pen = p; axis = i; }
            }
            normal = Vector3.zero;
            normal[axis] = r.center[axis] >= box.center[axis] ? 1f : -1f;
            return r.radius + pen;
        }

        // A point where they touch, for the contact records.
        public static Vector3 ContactPoint(PhysicsShape a, PhysicsShape b, Vector3 normal)
        {
            if (a.round) return a.center - normal * a.radius;
            if (b.round) return b.center + normal * b.radius;
            Bounds ba = a.bounds, bb = b.bounds;
            return (Vector3.Max(ba.min, bb.min) + Vector3.Min(ba.max, bb.max)) * 0.5f;
        }
    }

    internal static class PhysicsWorld
    {
        // A collider taking part in this step.
        sealed class Col
        {
            public Component c;
            public IPhysicsBody body;
            public Component bodyComponent;
            public bool trigger, is2D;
            public int index;
            public PhysicsShape Shape => is2D ? ((Collider2D)c).Shape : ((Collider)c).Shape;
        }

        sealed class Pair
        {
            public Component a, b, bodyA, bodyB;
            public bool trigger, is2D;
            public Vector3 point, normal;
        }

        static Dictionary<(int, int, bool), Pair> contacts = new Dictionary<(int, int, bool), Pair>();
        static readonly int[] ignored2D = new int[32];
        // Pairs of a body and a one-way platform it is passing through.
        static HashSet<(int, int)> passing = new HashSet<(int, int)>(), nextPassing = new HashSet<(int, int)>();

        internal static void Reset()
        {
            contacts.Clear();
            passing.Clear();
            Array.Clear(ignored2D, 0, 32);
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            Physics2D.gravity = new Vector2(0f, -9.81f);
            Physics.queriesHitTriggers = true;
        }

        internal static void IgnoreLayers(bool is2D, int l1, int l2, bool ignore)
        {
            if (l1 < 0 || l1 > 31 || l2 < 0 || l2 > 31) throw new ArgumentException("layer numbers must be between 0 and 31");
            if (ignore) { ignored2D[l1] |= 1 << l2; ignored2D[l2] |= 1 << l1; }
            else { ignored2D[l1] &= ~(1 << l2); ignored2D[l2] &= ~(1 << l1); }
        }

        static IEnumerable<T> LiveColliders<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var go in World.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components)
                    if (c is T t && !c.destroyed && Enabled(c)) list.Add(t);
            }
            return list;
        }

        static bool Enabled(Component c) => c is Collider c3 ? c3.enabled && !(c is WheelCollider) : c is Collider2D c2 ? c2.enabled : true;
        static bool InMask(Component c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

        // ---- queries ----
        internal static IEnumerable<RaycastHit> Cast3D(Ray ray, float maxDistance, int layerMask, bool hitTriggers)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in LiveColliders<Collider>())
            {
                if (!InMask(c, layerMask) || c.isTrigger && !hitTriggers) continue;
                // A ray that starts inside a collider does not hit it, as in the engine's 3D physics.
                if (c.Shape.RayCast(ray.origin, ray.direction, out float t, out var n, out bool inside) && !inside && t <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(t), normal = n, distance = t });
            }
            return hits.OrderBy(h => h.distance);
        }

        internal static IEnumerable<RaycastHit2D> Cast2D(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            var dir = direction.normalized;
            foreach (var c in LiveColliders<Collider2D>())
            {
                if (!InMask(c, layerMask) || !SimulatedBody(c)) continue;
                var shape = c.Shape;
                // A ray that starts inside a 2D collider hits it at its start (a zero direction makes a point test).
                if (shape.Contains(origin)) { hits.Add(new RaycastHit2D { collider = c, point = origin, normal = -dir, distance = 0f }); continue; }
                if (dir.sqrMagnitude == 0f) continue;
                if (shape.RayCast(origin, dir, out float t, out var n, out _) && t <= distance)
                    hits.Add(new RaycastHit2D { collider = c, point = origin + dir * t, normal = n, distance = t });
            }
            return hits.OrderBy(h => h.distance);
        }

        internal static IEnumerable<Collider2D> Overlap2D(Vector2 point, float radius, int layerMask)
        {
            var probe = new PhysicsShape { round = true, center = point, radius = radius, dims = 2 };
            return LiveColliders<Collider2D>().Where(c => InMask(c, layerMask) && SimulatedBody(c) && PhysicsShape.Overlap(probe, c.Shape, out _, out float depth) && depth >= 0f).ToList();
        }

        static bool SimulatedBody(Collider2D c) { var rb = c.attachedRigidbody; return rb == null || rb.simulated; }

        // The object under a screen point seen through a camera: the nearest 3D collider hit by the ray, or 2D collider
        // containing the point where the ray crosses the collider's own depth.
        internal static GameObject PointerHit(Camera cam, Vector3 screen)
        {
            var ray = cam.ScreenPointToRay(screen);
            float max = cam.farClipPlane - cam.nearClipPlane, best = float.PositiveInfinity;
            int mask = cam.cullingMask & Physics.DefaultRaycastLayers;
            GameObject hit = null;
            foreach (var h in Cast3D(ray, max, mask, Physics.queriesHitTriggers)) { hit = h.collider.gameObject; best = h.distance; break; }
            if (Math.Abs(ray.direction.z) < 1e-6f) return hit;
            foreach (var c in LiveColliders<Collider2D>())
            {
                if (!InMask(c, mask) || !SimulatedBody(c)) continue;
                float t = (c.transform.position.z - ray.origin.z) / ray.direction.z;
                if (t < 0f || t > max || t >= best) continue;
                if (c.Shape.Contains(ray.GetPoint(t))) { hit = c.gameObject; best = t; }
            }
            return hit;
        }

        // ---- the step ----
        internal static void Step()
        {
            var bodies = new List<IPhysicsBody>();
            var cols = new List<Col>();
            var wheels = new List<WheelCollider>();
            foreach (var go in World.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components)
                {
                    if (c.destroyed) continue;
                    if (c is IPhysicsBody b) bodies.Add(b);
                    else if (c is WheelCollider w) wheels.Add(w);
                    else if ((c is Collider || c is Collider2D) && Enabled(c)) cols.Add(new Col { c = c, is2D = c is Collider2D });
                }
            }
            if (bodies.Count == 0 && contacts.Count == 0) return;

            float dt = Time.fixedDeltaTime;
            foreach (var w in wheels) w.Drive(dt);
            foreach (var b in bodies) b.Integrate(dt);

            var live = new List<Col>();
            foreach (var col in cols)
            {
                Component rb = col.is2D ? (Component)((Collider2D)col.c).attachedRigidbody : ((Collider)col.c).attachedRigidbody;
                if (rb is Rigidbody2D r2 && !r2.simulated) continue;
                col.bodyComponent = rb; col.body = rb as IPhysicsBody;
                col.trigger = col.is2D ? ((Collider2D)col.c).isTrigger : ((Collider)col.c).isTrigger;
                col.index = live.Count;
                live.Add(col);
            }

            var current = new Dictionary<(int, int, bool), Pair>();
            var solid = new List<(Col a, Col b)>();
            foreach (var a in live)
            {
                if (a.body == null) continue;
                foreach (var b in live)
                {
                    if (b == a || b.is2D != a.is2D || b.body != null && b.index <= a.index || b.body == a.body) continue;
                    if (a.is2D && (ignored2D[a.c.gameObject.layer] & (1 << b.c.gameObject.layer)) != 0) continue;
                    bool trigger = a.trigger || b.trigger;
                    if (!trigger && !a.body.Dynamic && !(b.body != null && b.body.Dynamic)) continue;
                    PhysicsShape sa = a.Shape, sb = b.Shape;
                    if (!PhysicsShape.Overlap(sa, sb, out var n, out _)) continue;
                    if (!trigger && a.is2D && PassesOneWay(a, b, n)) continue;
                    var p = PhysicsShape.ContactPoint(sa, sb, n);
                    bool swap = a.c.GetInstanceID() > b.c.GetInstanceID();
                    var (x, y) = swap ? (b, a) : (a, b);
                    current[(x.c.GetInstanceID(), y.c.GetInstanceID(), trigger)] = new Pair
                    { a = x.c, b = y.c, bodyA = x.bodyComponent, bodyB = y.bodyComponent, trigger = trigger, is2D = a.is2D, point = p, normal = swap ? -n : n };
                    if (!trigger) solid.Add((a, b));
                }
            }

            (passing, nextPassing) = (nextPassing, passing);
            nextPassing.Clear();
            for (int iteration = 0; iteration < 24 && solid.Count > 0; iteration++)
                if (!Resolve(solid)) break;

            var previous = contacts;
            contacts = current;
            var messages = new List<(Pair pair, string phase)>();
            foreach (var kv in current) messages.Add((kv.Value, previous.ContainsKey(kv.Key) ? "Stay" : "Enter"));
            foreach (var kv in previous)
                if (!current.ContainsKey(kv.Key) && ExitSent(kv.Value)) messages.Add((kv.Value, "Exit"));
            foreach (var (pair, phase) in messages) Deliver(pair, phase);
        }

        // Whether a touches b through a one-way platform (either side) and so has no contact: it meets the platform from
        // outside its surface arc (n points from b to a), or was already passing through it.
        static bool PassesOneWay(Col a, Col b, Vector3 n)
        {
            var c = ((Collider2D)b.c).usedByEffector ? b.c : ((Collider2D)a.c).usedByEffector ? a.c : null;
            var effector = c?.GetComponent<PlatformEffector2D>();
            if (effector == null || !effector.enabled || !effector.useOneWay) return false;
            var key = (a.c.GetInstanceID(), b.c.GetInstanceID());
            if (passing.Contains(key) || Vector3.Angle(c == b.c ? n : -n, c.transform.up) >= effector.surfaceArc * 0.5f)
            {
                nextPassing.Add(key);
                return true;
            }
            return false;
        }

        // Pushes dynamic bodies out of solid colliders and removes (or reflects) the velocity into the contact; false when nothing moved.
        static bool Resolve(List<(Col a, Col b)> solid)
        {
            bool changed = false;
            foreach (var (a, b) in solid)
            {
                if (a.c.destroyed || b.c.destroyed) continue;
                float ia = a.body != null && a.body.Dynamic ? a.body.InverseMass : 0f;
                float ib = b.body != null && b.body.Dynamic ? b.body.InverseMass : 0f;
                if (ia + ib <= 0f) continue;
                if (!PhysicsShape.Overlap(a.Shape, b.Shape, out var n, out float depth)) continue;
                if (depth > 1e-5f)
                {
                    var move = n * depth;
                    if (ia > 0f) a.bodyComponent.transform.position += a.body.MaskMove(move * (ia / (ia + ib)));
                    if (ib > 0f) b.bodyComponent.transform.position -= b.body.MaskMove(move * (ib / (ia + ib)));
                    changed = true;
                }
                var va = Moving(a) ? a.body.Velocity : Vector3.zero;
                var vb = Moving(b) ? b.body.Velocity : Vector3.zero;
                // Only the velocity along the normal changes: no friction acts on sliding
                // contacts, unlike Unity, whose default materials give them friction.
                float vr = Vector3.Dot(va - vb, n);
                if (vr >= 0f) continue;
                float e = -vr < (a.is2D ? 1f : 2f) ? 0f : Bounciness(a, b);
                float j = -(1f + e) * vr / (ia + ib);
                if (ia > 0f) a.body.Velocity = va + n * (j * ia);
                if (ib > 0f) b.body.Velocity = vb - n * (j * ib);
                if (vr < -1e-5f) changed = true;
            }
            return changed;
        }

        // Dynamic bodies, and 2D kinematic ones (which move by their velocity); 3D kinematic bodies count as still.
        static bool Moving(Col c) => c.body != null && (c.body.Dynamic || c.body.Is2D && c.body is Rigidbody2D r && r.bodyType == RigidbodyType2D.Kinematic);

        static float Bounciness(Col a, Col b)
        {
            // 2D contacts never bounce here, while Unity takes their bounciness from a
            // PhysicsMaterial2D on the collider or body.
            if (a.is2D) return 0f;
            PhysicMaterial ma = ((Collider)a.c).sharedMaterial, mb = ((Collider)b.c).sharedMaterial;
            float ea = ma?.bounciness ?? 0f, eb = mb?.bounciness ?? 0f;
            PhysicMaterialCombine ca = ma?.bounceCombine ?? 0, cb = mb?.bounceCombine ?? 0;
            switch (Rank(ca) >= Rank(cb) ? ca : cb)
            {
                case PhysicMaterialCombine.Minimum: return Math.Min(ea, eb);
                case PhysicMaterialCombine.Multiply: return ea * eb;
                case PhysicMaterialCombine.Maximum: return Math.Max(ea, eb);
                default: return (ea + eb) * 0.5f;
            }
        }
        // The engine's precedence when the two differ: Average < Minimum < Multiply < Maximum.
        static int Rank(PhysicMaterialCombine m) => m == PhysicMaterialCombine.Average ? 0 : m == PhysicMaterialCombine.Minimum ? 1 : m == PhysicMaterialCombine.Multiply ? 2 : 3;

        static bool Alive(Component c) => c != null && !c.destroyed && !c.gameObject.destroyed;

        // 3D sends no exit when a side is destroyed, disabled or deactivated; 2D does (to the sides still active), as the engine's defaults.
        static bool ExitSent(Pair p)
        {
            if (p.is2D) return true;
            return Alive(p.a) && Alive(p.b) && Enabled(p.a) && Enabled(p.b) && p.a.gameObject.activeInHierarchy && p.b.gameObject.activeInHierarchy;
        }

        static void Deliver(Pair p, string phase)
        {
            string name = (p.trigger ? "OnTrigger" : "OnCollision") + phase + (p.is2D ? "2D" : "");
            Side(p.a, p.b, p.bodyA, p.normal, p, name);
            Side(p.b, p.a, p.bodyB, -p.normal, p, name);
        }

        // Sends the message to the collider's object and to its rigidbody's object when that is another.
        static void Side(Component self, Component other, Component body, Vector3 normal, Pair p, string name)
        {
            if (!Alive(self) || !self.gameObject.activeInHierarchy) return;
            // Each collision record carries a single contact point, where Unity may report several
            // for one touching pair.
            object arg;
            if (p.trigger) arg = other;
            else if (p.is2D)
                arg = new Collision2D
                {
                    collider = (Collider2D)other, otherCollider = (Collider2D)self,
                    contacts = new[] { new ContactPoint2D { point = p.point, normal = normal, collider = (Collider2D)other, otherCollider = (Collider2D)self } }
                };
            else
                arg = new Collision
                {
                    collider = (Collider)other,
                    contacts = new[] { new ContactPoint { point = p.point, normal = normal, thisCollider = (Collider)self, otherCollider = (Collider)other } }
                };
            SendTo(self.gameObject, name, arg);
            if (Alive(body) && body.gameObject != self.gameObject) SendTo(body.gameObject, name, arg);
        }

        internal static void SendTo(GameObject go, string name, object arg)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) World.Send(c, name, arg);
        }
    }

    internal static partial class EngineHooks
    {
        static readonly string[] mouseMessages = { "OnMouseDown", "OnMouseDrag", "OnMouseUp", "OnMouseUpAsButton", "OnMouseEnter", "OnMouseOver", "OnMouseExit" };
        static readonly Dictionary<Type, bool> mouseReceivers = new Dictionary<Type, bool>();
        static GameObject mouseDownObject, mouseOverObject;

        internal static void ResetPhysics()
        {
            PhysicsWorld.Reset();
            mouseDownObject = mouseOverObject = null;
        }

        static partial void PhysicsStep() => PhysicsWorld.Step();

        static bool AnyMouseReceiver()
        {
            foreach (var go in World.objects)
            {
                if (go.destroyed) continue;
                foreach (var c in go.components)
                {
                    if (!(c is MonoBehaviour)) continue;
                    var t = c.GetType();
                    if (!mouseReceivers.TryGetValue(t, out bool has))
                        mouseReceivers[t] = has = mouseMessages.Any(m => World.FindMethod(t, m, null) != null);
                    if (has && !c.destroyed && go.activeInHierarchy) return true;
                }
            }
            return false;
        }

        // OnMouse messages through the main camera, in the engine's order: down / up-as-button, up / drag, then exit, enter, over.
        static partial void PointerMessages()
        {
            if (!AnyMouseReceiver()) { mouseDownObject = mouseOverObject = null; return; }
            var cam = Camera.main;
            var hit = cam == null ? null : PhysicsWorld.PointerHit(cam, Input.mousePosition);
            if (Input.GetMouseButtonDown(0))
            {
                if (hit != null) { mouseDownObject = hit; PhysicsWorld.SendTo(hit, "OnMouseDown", null); }
            }
            else if (!Input.GetMouseButton(0))
            {
                if (!ReferenceEquals(mouseDownObject, null))
                {
                    var down = mouseDownObject;
                    mouseDownObject = null;
                    if (down == hit && hit != null) PhysicsWorld.SendTo(down, "OnMouseUpAsButton", null);
                    if (down != null) PhysicsWorld.SendTo(down, "OnMouseUp", null);
                }
            }
            else if (mouseDownObject != null) PhysicsWorld.SendTo(mouseDownObject, "OnMouseDrag", null);

            if (hit == mouseOverObject)
            {
                if (hit != null) PhysicsWorld.SendTo(hit, "OnMouseOver", null);
            }
            else
            {
                if (mouseOverObject != null) PhysicsWorld.SendTo(mouseOverObject, "OnMouseExit", null);
                mouseOverObject = hit;
                if (hit != null) { PhysicsWorld.SendTo(hit, "OnMouseEnter", null); PhysicsWorld.SendTo(hit, "OnMouseOver", null); }
            }
        }
    }
}
