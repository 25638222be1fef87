// Stand-in for Unity's 2D physics (Unity is not on this machine). Each fixed step (Host) moves the
// simulated dynamic Rigidbody2Ds (gravity and forces; no collision response) and then checks every pair
// of enabled BoxCollider2Ds on live objects, at least one a trigger: a pair that starts to overlap sends
// OnTriggerEnter2D(other) to the MonoBehaviours of both objects, one that stops (or whose collider goes
// away) OnTriggerExit2D. Boxes are axis-aligned in world space: transform position and lossy scale with
// the collider's offset and size. Raycast finds the collider at a point (zero direction) or the nearest
// one along the ray.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        static HashSet<(Collider2D, Collider2D)> s_Contacts = new HashSet<(Collider2D, Collider2D)>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            Vector2 dir = direction.normalized;
            foreach (var c in Live())
            {
                float t = c.Shape.Cast(origin, dir);
                if (t < 0f || t > distance || t >= bestT) continue;
                bestT = t;
                best = new RaycastHit2D { collider = c };
            }
            return best;
        }

        internal static List<Collider2D> Live()
        {
            var list = new List<Collider2D>();
            foreach (var c in Host.s_Components)
                if (c is Collider2D col && !col.m_Destroyed && col.enabled && col.gameObject.IsLive)
                    list.Add(col);
            return list;
        }

        // One fixed step: bodies, then trigger enter/exit.
        internal static void Simulate(float dt)
        {
            foreach (var c in Host.s_Components.ToArray())
                if (c is Rigidbody2D rb && !rb.m_Destroyed && rb.gameObject.IsLive)
                    rb.Step(dt);

            // Sweep along x: pairs whose x ranges meet, then the exact test.
            var live = Live();
            var shapes = new Shape2D[live.Count];
            var order = new int[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                shapes[i] = live[i].Shape;
                order[i] = i;
            }
            Array.Sort(order, (p, q) => (shapes[p].Center.x - shapes[p].Half.x).CompareTo(shapes[q].Center.x - shapes[q].Half.x));
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int oi = 0; oi < order.Length; oi++)
            {
                int i = order[oi];
                float maxX = shapes[i].Center.x + shapes[i].Half.x;
                for (int oj = oi + 1; oj < order.Length; oj++)
                {
                    int j = order[oj];
                    if (shapes[j].Center.x - shapes[j].Half.x > maxX) break;
                    Collider2D a = live[Math.Min(i, j)], b = live[Math.Max(i, j)];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.gameObject == b.gameObject) continue;
                    Rigidbody2D ra = a.attachedRigidbody;
                    if (ra != null && ra == b.attachedRigidbody) continue;
                    if (!shapes[i].Overlaps(shapes[j])) continue;
                    now.Add((a, b));
                    if (!s_Contacts.Contains((a, b))) entered.Add((a, b));
                }
            }
            entered.Sort((p, q) => Key(p).CompareTo(Key(q)));
            var exited = new List<(Collider2D, Collider2D)>();
            foreach (var p in s_Contacts)
                if (!now.Contains(p)) exited.Add(p);
            exited.Sort((p, q) => Key(p).CompareTo(Key(q)));
            s_Contacts = now;
            foreach (var (a, b) in exited)
            {
                Notify(a, b, "OnTriggerExit2D");
                Notify(b, a, "OnTriggerExit2D");
            }
            foreach (var (a, b) in entered)
            {
                Notify(a, b, "OnTriggerEnter2D");
                Notify(b, a, "OnTriggerEnter2D");
            }
        }

        // Creation order of the pair, so the messages go in a steady order.
        static (int, int) Key((Collider2D, Collider2D) p) => (p.Item1.GetInstanceID(), p.Item2.GetInstanceID());

        // To the collider's object and, if another, its rigidbody's object; disabled behaviours too (Unity).
        static void Notify(Collider2D self, Collider2D other, string message)
        {
            if (self.m_Destroyed) return;
            GameObject go = self.gameObject;
            Host.SendAll(go, message, other);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go)
                Host.SendAll(rb.gameObject, message, other);
        }

        internal static void Reset()
        {
            s_Contacts.Clear();
            gravity = new Vector2(0f, -9.81f);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
    }

    // A collider's world shape: an axis-aligned box (center, half extents).
    internal struct Shape2D
    {
        public Vector2 Center, Half;

        public bool Overlaps(Shape2D o)
        {
            return Math.Abs(Center.x - o.Center.x) <= Half.x + o.Half.x && Math.Abs(Center.y - o.Center.y) <= Half.y + o.Half.y;
        }

        // Distance along dir (unit, or zero: a point test) to the box; -1 if missed, 0 if inside.
        public float Cast(Vector2 origin, Vector2 dir)
        {
            float tMin = 0f, tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
                float lo = (axis == 0 ? Center.x - Half.x : Center.y - Half.y), hi = (axis == 0 ? Center.x + Half.x : Center.y + Half.y);
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi) return -1f;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return -1f;
            }
            return tMin;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                    if (t.gameObject.GetComponent(typeof(Rigidbody2D)) is Rigidbody2D rb) return rb;
                return null;
            }
        }

        internal abstract Shape2D Shape { get; }

        protected Vector2 WorldCenter => transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));
        protected Vector2 WorldScale { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Shape2D Shape
        {
            get { Vector2 s = WorldScale; return new Shape2D { Center = WorldCenter, Half = new Vector2(size.x * s.x / 2f, size.y * s.y / 2f) }; }
        }
    }

    public enum ForceMode2D { Force, Impulse }

    // Moved by Physics2D's step while simulated (a dynamic body of mass 1): gravity and forces change the
    // velocity, the velocity the transform's world position.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool simulated = true;
        Vector2 m_Force;

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse) velocity += force;
            else m_Force += force;
        }

        internal void Step(float dt)
        {
            if (!simulated)
                return;
            velocity += (Physics2D.gravity * gravityScale + m_Force) * dt;
            m_Force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }
    }
}
