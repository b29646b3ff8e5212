// Stand-in for the Unity engine's 2D physics, boxes only: bodies fall and move, are pushed out of
// the solid colliders they overlap, and collision and trigger messages go to both objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The Rigidbody2D on this object or its nearest parent.</summary>
        internal Rigidbody2D body
        {
            get
            {
                Rigidbody2D found = null;
                for (Transform t = transform; found == null && t != null; t = t.parent)
                    found = t.GetComponent<Rigidbody2D>();
                return found;
            }
        }

        internal virtual (Vector2 min, Vector2 max) Box => (Vector2.zero, Vector2.zero);
    }

    /// <summary>Its box scales with its object's localScale.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override (Vector2 min, Vector2 max) Box
        {
            get
            {
                // Only the object's own localScale counts in this stub, whereas Unity also applies
                // parent scale and rotation.
                Vector3 s = transform.localScale;
                Vector2 centre = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
                Vector2 half = new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2;
                return (centre - half, centre + half);
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1.0f;
        public float gravityScale = 1.0f;

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            // The position is ignored in this stub, so no spin results, whereas Unity adds torque
            // from it.
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1.0f);
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
        /// <summary>Points from the other collider to this one.</summary>
        public Vector2 normal;
        /// <summary>The other collider.</summary>
        public Collider2D collider;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        static readonly Vector2 gravity = new Vector2(0, -9.81f);

        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();

        internal static void Forget()
        {
            touching.Clear();
            overlapping.Clear();
        }

        static List<Collider2D> Colliders() => Engine.objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        /// <summary>How far a's box reaches into b's on each axis; both positive when they overlap.</summary>
        static Vector2 Depth(Collider2D a, Collider2D b)
        {
            var (amin, amax) = a.Box;
            var (bmin, bmax) = b.Box;
            return new Vector2(Math.Min(amax.x, bmax.x) - Math.Max(amin.x, bmin.x), Math.Min(amax.y, bmax.y) - Math.Max(amin.y, bmin.y));
        }

        internal static void Step()
        {
            List<Collider2D> colliders = Colliders();
            foreach (Rigidbody2D body in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToArray())
            {
                body.velocity += gravity * body.gravityScale * Time.fixedDeltaTime;
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            }

            // Each body is pushed out of what it overlaps along the shallower axis, and loses the
            // velocity into it; resting on something also stops it sliding. Two bodies meet only
            // as the layer settings allow (LayerMask.BodiesMeet).
            var contacts = new Dictionary<(Collider2D, Collider2D), ContactPoint2D>();
            foreach (Collider2D a in colliders.Where(c => !c.isTrigger && c.body != null))
                foreach (Collider2D b in colliders.Where(c => !c.isTrigger && c.body != a.body
                    && (c.body == null || LayerMask.BodiesMeet(a.gameObject.layer, c.gameObject.layer))))
                {
                    Vector2 depth = Depth(a, b);
                    if (depth.x <= 0 || depth.y <= 0 || contacts.ContainsKey((b, a)))
                        continue;
                    var (amin, amax) = a.Box;
                    var (bmin, bmax) = b.Box;
                    Vector2 normal = depth.x < depth.y
                        ? new Vector2(amin.x + amax.x >= bmin.x + bmax.x ? 1 : -1, 0)
                        : new Vector2(0, amin.y + amax.y >= bmin.y + bmax.y ? 1 : -1);
                    Vector2 point = new Vector2(Math.Max(amin.x, bmin.x) + depth.x / 2, Math.Max(amin.y, bmin.y) + depth.y / 2);
                    Rigidbody2D body = a.body;
                    body.transform.position += (Vector3)(normal * (depth.x < depth.y ? depth.x : depth.y));
                    float into = Vector2.Dot(body.velocity, normal);
                    if (into < 0)
                        body.velocity -= normal * into;
                    if (normal.y > 0)
                        body.velocity.x = 0;
                    contacts[(a, b)] = new ContactPoint2D { point = point, normal = normal, collider = b };
                }

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>(contacts.Keys);
            foreach (var pair in contacts)
            {
                string message = touching.Contains(pair.Key) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                ContactPoint2D c = pair.Value;
                Send(pair.Key.Item1, message, new Collision2D { collider = pair.Key.Item2, contacts = new[] { c } });
                c.normal = -c.normal;
                c.collider = pair.Key.Item1;
                Send(pair.Key.Item2, message, new Collision2D { collider = pair.Key.Item1, contacts = new[] { c } });
            }
            foreach (var pair in touching.Except(now))
            {
                Send(pair.Item1, "OnCollisionExit2D", new Collision2D { collider = pair.Item2, contacts = new ContactPoint2D[0] });
                Send(pair.Item2, "OnCollisionExit2D", new Collision2D { collider = pair.Item1, contacts = new ContactPoint2D[0] });
            }
            touching = now;

            // A trigger meets a solid collider of another body; one of the two needs a Rigidbody2D.
            colliders = Colliders();
            now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D t in colliders.Where(c => c.isTrigger))
                foreach (Collider2D c in colliders.Where(c => !c.isTrigger && c.body != t.body))
                {
                    Vector2 depth = Depth(t, c);
                    if (depth.x > 0 && depth.y > 0)
                        now.Add((t, c));
                }
            foreach (var pair in now.Concat(overlapping.Except(now)).ToArray())
            {
                string message = !now.Contains(pair) ? "OnTriggerExit2D" : overlapping.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(pair.Item1, message, pair.Item2);
                Send(pair.Item2, message, pair.Item1);
            }
            overlapping = now;
        }

        static void Send(Collider2D target, string message, object argument)
        {
            if (!target.destroyed && !target.gameObject.destroyed)
                target.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Linecast(origin, origin + direction.normalized * distance, layerMask);
        }

        /// <summary>The nearest solid collider on a layer of the mask that the segment meets.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            RaycastHit2D nearest = new RaycastHit2D();
            float nearestT = float.MaxValue;
            Vector2 d = end - start;
            // Triggers are skipped in this stub, whereas Unity's queries hit them by default.
            foreach (Collider2D c in Colliders().Where(c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                var (min, max) = c.Box;
                float enter = 0, exit = 1;
                for (int axis = 0; axis < 2; axis++)
                {
                    float s = axis == 0 ? start.x : start.y, v = axis == 0 ? d.x : d.y;
                    float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                    if (Math.Abs(v) < 1e-9f)
                    {
                        if (s < lo || s > hi)
                            exit = -1;
                        continue;
                    }
                    float t1 = (lo - s) / v, t2 = (hi - s) / v;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter < nearestT)
                {
                    nearestT = enter;
                    nearest = new RaycastHit2D { collider = c, point = start + d * enter };
                }
            }
            return nearest;
        }
    }
}
