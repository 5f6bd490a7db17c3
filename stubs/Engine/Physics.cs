// Stand-in for Unity's engine API (UnityEngine): plain 2D physics without a solver (bodies move by velocity; static solids push dynamic bodies back out; overlaps send trigger and collision messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        /// <summary>
        /// Only stored: Step never applies gravity, so a dynamic body with gravityScale above zero
        /// keeps its velocity here, while in Unity it speeds up along Physics2D.gravity.
        /// </summary>
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        // (host) Linear drag, as the scene sets it: each step the velocity is scaled by 1 / (1 + dt * drag).
        public float drag { get; set; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                {
                    Rigidbody2D rb = t.go.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal Vector2 Center => transform.TransformPoint(offset);
        internal Vector2 Scale { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal bool Live => on && !dying && Alive && go.activeInHierarchy;

        internal abstract Physics2D.Shape Shape();
        public bool OverlapPoint(Vector2 point) => Shape().Contains(point);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Physics2D.Shape Shape() { Vector2 s = Scale; return Physics2D.Shape.Circle(Center, radius * Math.Max(s.x, s.y)); }
    }

    // Rotation about z is taken into account (an oriented box).
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        internal override Physics2D.Shape Shape()
        {
            Vector2 s = Scale;
            Vector3 r = transform.rotation * Vector3.right;
            Vector2 ux = new Vector2(r.x, r.y);
            if (ux.sqrMagnitude < 1e-8f) ux = new Vector2(1, 0);
            ux.Normalize();
            return Physics2D.Shape.Box(Center, ux, size.x * s.x / 2, size.y * s.y / 2);
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Rigidbody2D otherRigidbody { get; internal set; }
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public Vector2 relativeVelocity { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        public int contactCount => contacts.Length;
        public ContactPoint2D GetContact(int index) => contacts[index];
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        static readonly string[] names = new string[32];
        static LayerMask() => ResetLayers();

        public int value { get; set; }
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        internal static void ResetLayers()
        {
            Array.Clear(names);
            Array.Copy(builtin, names, builtin.Length);
            Physics2D.ignoredLayers.Clear();
        }

        // Unknown names get the next free layer from 8 on.
        public static int NameToLayer(string layerName)
        {
            int i = Array.IndexOf(names, layerName);
            if (i >= 0) return i;
            // In Unity an undefined name gives -1 and never creates a layer. So GetMask with a
            // misspelled name sets a fresh bit here, where Unity leaves that name out of the mask.
            for (i = 8; i < 32; i++) if (names[i] == null) { names[i] = layerName; return i; }
            return -1;
        }
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;

        internal sealed class Contact { internal Collider2D a, b; internal bool trigger; }

        // The project's layer collision matrix: pairs of layers that never touch.
        internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static (int, int) LayerPair(int a, int b) => a < b ? (a, b) : (b, a);
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignoredLayers.Add(LayerPair(layer1, layer2)); else ignoredLayers.Remove(LayerPair(layer1, layer2));
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignoredLayers.Contains(LayerPair(layer1, layer2));
        const float Skin = 0.005f;
        internal static readonly Dictionary<(int, int), Contact> contacts = new Dictionary<(int, int), Contact>();

        // A circle (center, radius) or an oriented box (center, x axis, half extents).
        internal struct Shape
        {
            internal bool box;
            internal Vector2 c, ux, uy;
            internal float r, hx, hy;
            internal static Shape Circle(Vector2 c, float r) => new Shape { c = c, r = r };
            internal static Shape Box(Vector2 c, Vector2 ux, float hx, float hy) => new Shape { box = true, c = c, ux = ux, uy = new Vector2(-ux.y, ux.x), hx = hx, hy = hy };

            internal Vector2 Closest(Vector2 p)
            {
                if (!box) { Vector2 d = p - c; float m = d.magnitude; return m <= r ? p : c + d * (r / m); }
                Vector2 e = p - c;
                float lx = Mathf.Clamp(Vector2.Dot(e, ux), -hx, hx), ly = Mathf.Clamp(Vector2.Dot(e, uy), -hy, hy);
                return c + ux * lx + uy * ly;
            }
            internal bool Contains(Vector2 p) => (Closest(p) - p).sqrMagnitude <= 1e-10f;
            internal float Extent(Vector2 axis) => box ? hx * Math.Abs(Vector2.Dot(ux, axis)) + hy * Math.Abs(Vector2.Dot(uy, axis)) : r;

            internal static bool Overlap(Shape a, Shape b, out Vector2 point)
            {
                if (!a.box && !b.box)
                {
                    Vector2 d = b.c - a.c;
                    point = d.sqrMagnitude > 0 ? a.c + d.normalized * Math.Min(a.r, d.magnitude) : a.c;
                    return d.sqrMagnitude <= (a.r + b.r) * (a.r + b.r);
                }
                if (!a.box || !b.box)
                {
                    Shape circle = a.box ? b : a, bx = a.box ? a : b;
                    point = bx.Closest(circle.c);
                    bool overlap = (point - circle.c).sqrMagnitude <= circle.r * circle.r;
                    // A centre inside the box: the point on its nearest face.
                    if (point == circle.c && Depth(circle, bx, out Vector2 n, out float depth)) point = circle.c + n * (depth - circle.r);
                    return overlap;
                }
                point = (a.c + b.c) / 2;
                foreach (Vector2 axis in new[] { a.ux, a.uy, b.ux, b.uy })
                    if (Math.Abs(Vector2.Dot(b.c - a.c, axis)) > a.Extent(axis) + b.Extent(axis)) return false;
                return true;
            }

            // The shortest way for a out of b: a unit normal from b towards a, and how deep a lies (false if apart).
            internal static bool Depth(Shape a, Shape b, out Vector2 n, out float depth)
            {
                var axes = new List<Vector2>();
                if (a.box) axes.AddRange(new[] { a.ux, a.uy });
                if (b.box) axes.AddRange(new[] { b.ux, b.uy });
                Vector2 k = !a.box && !b.box ? a.c - b.c : !a.box ? a.c - b.Closest(a.c) : !b.box ? a.Closest(b.c) - b.c : Vector2.zero;
                axes.Add(k.sqrMagnitude > 1e-12f ? k.normalized : Vector2.up);
                n = Vector2.zero; depth = float.PositiveInfinity;
                foreach (Vector2 axis in axes)
                {
                    float s = Vector2.Dot(a.c - b.c, axis), o = a.Extent(axis) + b.Extent(axis) - Math.Abs(s);
                    if (o <= 0) return false;
                    if (o < depth) { depth = o; n = s < 0 ? -axis : axis; }
                }
                return true;
            }

            // Distance along a unit direction at which a ray from o enters the shape (0 if it starts inside).
            internal float RayHit(Vector2 o, Vector2 dir)
            {
                if (Contains(o)) return 0;
                if (!box)
                {
                    Vector2 m = o - c;
                    float bq = Vector2.Dot(m, dir), cq = m.sqrMagnitude - r * r, disc = bq * bq - cq;
                    if (disc < 0) return float.PositiveInfinity;
                    float t = -bq - (float)Math.Sqrt(disc);
                    return t >= 0 ? t : float.PositiveInfinity;
                }
                Vector2 lo = new Vector2(Vector2.Dot(o - c, ux), Vector2.Dot(o - c, uy)), ld = new Vector2(Vector2.Dot(dir, ux), Vector2.Dot(dir, uy));
                float tmin = 0, tmax = float.PositiveInfinity;
                if (!Slab(lo.x, ld.x, hx, ref tmin, ref tmax) || !Slab(lo.y, ld.y, hy, ref tmin, ref tmax)) return float.PositiveInfinity;
                return tmin;
            }
            static bool Slab(float o, float d, float h, ref float tmin, ref float tmax)
            {
                if (Math.Abs(d) < 1e-9f) return Math.Abs(o) <= h;
                float t1 = (-h - o) / d, t2 = (h - o) / d;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                return tmin <= tmax;
            }
        }

        static List<Collider2D> Colliders(int layerMask) =>
            World.components.OfType<Collider2D>().Where(c => c.Live && (layerMask & (1 << c.go.layer)) != 0).ToList();

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers)
        {
            int n = 0;
            Shape probe = Shape.Circle(point, radius);
            foreach (Collider2D c in Colliders(layerMask))
            {
                if (n >= results.Length) break;
                if (Shape.Overlap(probe, c.Shape(), out _)) results[n++] = c;
            }
            return n;
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) =>
            Colliders(layerMask).FirstOrDefault(c => c.Shape().Contains(point));

        // A zero direction is a point query: the first collider containing the origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hit = new RaycastHit2D();
            if (direction.sqrMagnitude == 0)
            {
                Collider2D c = OverlapPoint(origin, layerMask);
                if (c != null) { hit.collider = c; hit.point = origin; }
                return hit;
            }
            Vector2 dir = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Collider2D c in Colliders(layerMask))
            {
                float t = c.Shape().RayHit(origin, dir);
                // The normal is always the reverse of the ray direction, not the surface normal
                // Unity returns. For a ray striking a box face at a slant, Unity gives the face
                // normal, while this one points straight back along the ray.
                if (t <= distance && t < best) { best = t; hit.collider = c; hit.point = origin + dir * t; hit.distance = t; hit.normal = -dir; }
            }
            return hit;
        }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity);

        // Once a frame: bodies move by their velocity, then overlapping pairs get their Enter / Stay / Exit messages.
        internal static void Step(float dt)
        {
            foreach (Rigidbody2D rb in World.components.OfType<Rigidbody2D>().ToArray())
            {
                if (!rb.Alive || !rb.go.activeInHierarchy) continue;
                if (rb.drag > 0) rb.velocity *= 1f / (1f + dt * rb.drag);
                if (rb.velocity.sqrMagnitude > 0) rb.transform.position += (Vector3)(rb.velocity * dt);
                if (rb.angularVelocity != 0) rb.transform.Rotate(0, 0, rb.angularVelocity * dt);
            }
            List<Collider2D> cols = Colliders(AllLayers);
            var bodies = cols.Select(c => c.attachedRigidbody).ToArray();
            // Static solids (non-trigger, no rigidbody) push a dynamic body back out the shortest way and take the velocity
            // that goes into them; a skin of overlap is left so that a body at rest on a wall stays in contact.
            var solids = cols.Where((c, i) => !c.isTrigger && bodies[i] == null).Select(c => (c, shape: c.Shape())).ToList();
            // Only static solids push bodies here. Two non-trigger colliders that both have
            // dynamic rigidbodies pass through each other and only get messages, where Unity's
            // solver separates them.
            for (int i = 0; i < cols.Count; i++)
            {
                Collider2D c = cols[i];
                Rigidbody2D body = bodies[i];
                if (c.isTrigger || body == null || body.isKinematic) continue;
                foreach (var (s, shape) in solids)
                {
                    if (ignoredLayers.Contains(LayerPair(c.go.layer, s.go.layer)) || !Shape.Depth(c.Shape(), shape, out Vector2 n, out float depth) || depth <= Skin) continue;
                    body.transform.position += (Vector3)(n * (depth - Skin));
                    float into = Vector2.Dot(body.velocity, n);
                    // Only the part of the velocity going into the solid is removed, with no
                    // friction or bounce, unlike Unity's solver, which also applies the physics
                    // material's friction.
                    if (into < 0) body.velocity -= n * into;
                }
            }
            var shapes = cols.Select(c => c.Shape()).ToArray();
            var seen = new HashSet<(int, int)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    if (ra == null && rb == null || ra != null && ReferenceEquals(ra, rb)) continue;
                    if (ignoredLayers.Contains(LayerPair(cols[i].go.layer, cols[j].go.layer))) continue;
                    if (!Shape.Overlap(shapes[i], shapes[j], out Vector2 point)) continue;
                    Collider2D a = cols[i], b = cols[j];
                    if (!a.Live || !b.Live) continue;
                    var key = a.order < b.order ? (a.order, b.order) : (b.order, a.order);
                    seen.Add(key);
                    bool fresh = !contacts.TryGetValue(key, out Contact ct);
                    if (fresh) contacts[key] = ct = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
                    Send(ct, fresh ? "Enter" : "Stay", point);
                }
            foreach (var kv in contacts.ToArray())
            {
                if (seen.Contains(kv.Key)) continue;
                contacts.Remove(kv.Key);
                // The Exit message carries one contact at a's position, whereas Unity gives no
                // contacts in OnCollisionExit2D.
                Send(kv.Value, "Exit", (kv.Value.a.transform != null ? (Vector2)kv.Value.a.transform.position : Vector2.zero));
            }
        }

        static void Send(Contact ct, string phase, Vector2 point)
        {
            if (ct.trigger)
            {
                Deliver(ct.a, "OnTrigger" + phase + "2D", ct.b);
                Deliver(ct.b, "OnTrigger" + phase + "2D", ct.a);
                return;
            }
            Rigidbody2D ra = ct.a.Alive ? ct.a.attachedRigidbody : null, rb = ct.b.Alive ? ct.b.attachedRigidbody : null;
            Vector2 va = ra != null ? ra.velocity : Vector2.zero, vb = rb != null ? rb.velocity : Vector2.zero;
            Collision2D For(Collider2D self, Collider2D other, Rigidbody2D selfRb, Rigidbody2D otherRb, Vector2 rel) => new Collision2D
            {
                collider = other, otherCollider = self, rigidbody = otherRb, otherRigidbody = selfRb, gameObject = otherRb != null ? otherRb.gameObject : other.go,
                relativeVelocity = rel,
                contacts = new[] { new ContactPoint2D { point = point, collider = other, otherCollider = self, normal = ((Vector2)(self.Alive ? (Vector2)self.transform.position : point) - point).normalized } },
            };
            Deliver(ct.a, "OnCollision" + phase + "2D", For(ct.a, ct.b, ra, rb, vb - va));
            Deliver(ct.b, "OnCollision" + phase + "2D", For(ct.b, ct.a, rb, ra, va - vb));
        }

        // To the collider's own object's scripts (enabled or not), and its rigidbody's object's if that is another.
        static void Deliver(Collider2D self, string message, object arg)
        {
            if (!self.Alive || !self.go.activeInHierarchy) return;
            GameObject own = self.go;
            Rigidbody2D rb = self.attachedRigidbody;
            World.SendMessage(own, message, arg, true, false);
            if (rb != null && rb.go != own && rb.Alive) World.SendMessage(rb.go, message, arg, true, false);
        }
    }
}
