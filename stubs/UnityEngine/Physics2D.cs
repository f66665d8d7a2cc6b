// Stand-in for Unity's 2D physics: falling bodies, axis-aligned box colliders, trigger enters, hinge joints and raycasts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float mass = 1, gravityScale = 1;
        public Vector2 velocity;
        internal Vector2 force;
        internal Vector2? target;
        public Vector2 position { get { return transform.position; } }
        public void AddForce(Vector2 f) { force += f; }
        public void MovePosition(Vector2 p) { target = p; }
        internal void Place(Vector2 p) { transform.position = new Vector3(p.x, p.y, transform.position.z); }
        protected internal override void OnAdded() { Physics2D.Watch(); }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size / 2; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 Size { get { return Vector2.zero; } }
        /// <summary>
        /// Size and offset are not scaled by the transform and rotation is ignored, unlike Unity's
        /// collider bounds.
        /// </summary>
        public Bounds bounds { get { return new Bounds((Vector2)transform.position + offset, Size); } }
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb && rb != null) return rb;
                return null;
            }
        }
        protected internal override void OnAdded() { Physics2D.Watch(); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size { get { return size; } }
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 anchor, connectedAnchor;
    }

    public class PointEffector2D : Behaviour
    {
        /// <summary>
        /// Nothing in this stub applies this force, unlike Unity, where the effector pushes bodies
        /// inside its trigger.
        /// </summary>
        public float forceMagnitude;
    }

    /// <summary>Null when the ray hits nothing; `if (hit)` tests that.</summary>
    public class RaycastHit2D
    {
        public Vector2 point, normal;
        public float distance;
        public Collider2D collider;
        public Transform transform { get { return collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit is object; }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Steps the physics after each FixedUpdate; BeginLoad clears the event, so every new body or collider re-subscribes once.</summary>
        internal static void Watch() { Engine.FixedStepped -= Step; Engine.FixedStepped += Step; }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Bounds p = a.bounds, q = b.bounds;
            return p.min.x < q.max.x && q.min.x < p.max.x && p.min.y < q.max.y && q.min.y < p.max.y;
        }

        static void Step()
        {
            // The connected bodies of enabled hinges are frozen in place rather than swinging
            // about the anchor as in Unity.
            var held = new HashSet<Rigidbody2D>(Engine.Live<HingeJoint2D>().Where(j => j.enabled && j.connectedBody != null).Select(j => j.connectedBody));
            foreach (Rigidbody2D rb in Engine.Live<Rigidbody2D>())
            {
                if (rb.target != null) rb.Place(rb.target.Value);
                else if (held.Contains(rb)) rb.velocity = Vector2.zero;
                else
                {
                    // Bodies only fall and drift; nothing stops them at solid colliders, unlike
                    // Unity, which resolves collisions.
                    rb.velocity += (new Vector2(0, -9.81f) * rb.gravityScale + rb.force / rb.mass) * Engine.FrameTime;
                    rb.Place(rb.position + rb.velocity * Engine.FrameTime);
                }
                rb.force = Vector2.zero;
                rb.target = null;
            }

            // Unity's rule: a trigger message needs a body on at least one side, and not the same body on both.
            Collider2D[] all = Engine.Live<Collider2D>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var enters = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Only enters are sent: there is no OnTriggerStay2D, OnTriggerExit2D or
                    // OnCollisionEnter2D here, unlike Unity.
                    if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject || a.attachedRigidbody == b.attachedRigidbody || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    now.Add((b, a));
                    if (!touching.Contains((a, b))) enters.Add((a, b));
                }
            touching = now;
            foreach (var (a, b) in enters)
            {
                if (a.gameObject.activeInHierarchy) Engine.Send(a.gameObject, "OnTriggerEnter2D", b, true);
                if (b.gameObject.activeInHierarchy) Engine.Send(b.gameObject, "OnTriggerEnter2D", a, true);
            }
        }

        /// <summary>A piece cut off a collider is already inside what the whole was inside: no enter for it.</summary>
        internal static void Inherit(Collider2D from, Collider2D to)
        {
            foreach (var (a, b) in touching.ToArray())
                if (a == from && b != null && Overlap(to, b)) { touching.Add((to, b)); touching.Add((b, to)); }
        }

        /// <summary>The nearest box along the ray. Skips boxes the origin is in, and triggers but the collector and star boxes.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 dir = direction.normalized;
            float[] o = { origin.x, origin.y }, d = { dir.x, dir.y };
            RaycastHit2D best = null;
            foreach (Collider2D c in Engine.Live<Collider2D>())
            {
                if (!c.enabled || c.isTrigger && !c.CompareTag("Collector") && !c.CompareTag("StarBox")) continue;
                Bounds b = c.bounds;
                float[] lo = { b.min.x, b.min.y }, hi = { b.max.x, b.max.y };
                // Unity's default ray, unlike this one, also reports a collider its origin starts
                // inside.
                if (o[0] >= lo[0] && o[0] <= hi[0] && o[1] >= lo[1] && o[1] <= hi[1]) continue;
                float near = 0, far = distance;
                Vector2 normal = Vector2.zero;
                for (int k = 0; k < 2 && near <= far; k++)
                {
                    if (Mathf.Abs(d[k]) < 1e-7f) { if (o[k] < lo[k] || o[k] > hi[k]) far = -1; continue; }
                    float t1 = (lo[k] - o[k]) / d[k], t2 = (hi[k] - o[k]) / d[k];
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > near) { near = t1; normal = k == 0 ? new Vector2(d[0] > 0 ? -1 : 1, 0) : new Vector2(0, d[1] > 0 ? -1 : 1); }
                    if (t2 < far) far = t2;
                }
                if (near > far || best != null && near >= best.distance) continue;
                best = new RaycastHit2D { point = origin + dir * near, normal = normal, distance = near, collider = c };
            }
            return best;
        }
    }
}
