// Stand-in for UnityEngine's 2D physics: bodies move by their velocity and trigger colliders
// (circle, box) raise OnTriggerEnter2D/Stay2D/Exit2D; not the real Unity physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public float gravityScale = 1f, mass = 1f, angularVelocity;
        public bool simulated = true;
        public Vector2 velocity;
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation { get => transform.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }
        public void MovePosition(Vector2 p) => position = p;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal Vector2 Center => transform.TransformPoint(offset);
        internal Vector2 Scale { get { var s = transform.lossyScale; return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius => radius * Mathf.Max(Scale.x, Scale.y);
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal Vector2 HalfSize => new Vector2(size.x * Scale.x / 2, size.y * Scale.y / 2);
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is BoxCollider2D && b is CircleCollider2D) return Overlap(b, a);
            Vector2 ca = a.Center, cb = b.Center;
            // Boxes are tested axis-aligned and ignore the transform's rotation, unlike Unity,
            // whose box colliders turn with their object.
            if (a is CircleCollider2D c1 && b is CircleCollider2D c2) return Vector2.Distance(ca, cb) <= c1.WorldRadius + c2.WorldRadius;
            if (a is CircleCollider2D c && b is BoxCollider2D box)
            {
                var h = box.HalfSize;
                var p = new Vector2(Mathf.Clamp(ca.x, cb.x - h.x, cb.x + h.x), Mathf.Clamp(ca.y, cb.y - h.y, cb.y + h.y));
                return Vector2.Distance(p, ca) <= c.WorldRadius;
            }
            if (a is BoxCollider2D b1 && b is BoxCollider2D b2)
                return Mathf.Abs(ca.x - cb.x) <= b1.HalfSize.x + b2.HalfSize.x && Mathf.Abs(ca.y - cb.y) <= b1.HalfSize.y + b2.HalfSize.y;
            return false;
        }
        static void Tell(Collider2D to, Collider2D other, string message)
        {
            if (to.destroyed || to.gameObject.destroyed) return;
            foreach (var mb in to.gameObject.GetComponents<MonoBehaviour>())
                if (mb.enabled && to.gameObject.activeInHierarchy) Engine.Send(mb, message, other);
        }

        internal static void Step(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!rb.simulated || rb.bodyType == RigidbodyType2D.Static) continue;
                if (rb.bodyType == RigidbodyType2D.Dynamic) rb.velocity += gravity * rb.gravityScale * dt;
                rb.transform.position += (Vector3)(rb.velocity * dt);
                if (rb.angularVelocity != 0) rb.transform.Rotate(0, 0, rb.angularVelocity * dt);
            }
            var cols = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Only pairs that include a trigger are found, and solid colliders never push each
            // other apart, whereas Unity resolves contacts between solid bodies.
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                    if ((cols[i].isTrigger || cols[j].isTrigger) && cols[i].gameObject != cols[j].gameObject && Overlap(cols[i], cols[j]))
                        now.Add((cols[i], cols[j]));
            foreach (var p in now)
            {
                if (!p.Item1.isActiveAndEnabled || !p.Item2.isActiveAndEnabled) continue;
                string m = touching.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Tell(p.Item1, p.Item2, m);
                Tell(p.Item2, p.Item1, m);
            }
            foreach (var p in touching.Where(p => !now.Contains(p)))
            {
                Tell(p.Item1, p.Item2, "OnTriggerExit2D");
                Tell(p.Item2, p.Item1, "OnTriggerExit2D");
            }
            touching = now;
        }
    }
}
