// Stand-in for the Unity engine: 2D physics (rigidbody integration with gravity and trigger messages, no collision response).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float dt)
        {
            var colliders = new List<Collider2D>();
            foreach (GameObject go in PlayerLoop.objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is Rigidbody2D) ((Rigidbody2D)c).Integrate(dt);
                        else if (c is Collider2D && ((Collider2D)c).enabled) colliders.Add((Collider2D)c);
            var now = new HashSet<(Collider2D, Collider2D)>();
            Rigidbody2D[] bodies = colliders.ConvertAll(c => c.attachedRigidbody).ToArray();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && (bodies[i] is not null || bodies[j] is not null) && !ReferenceEquals(bodies[i], bodies[j]) && Overlap(a, b))
                        now.Add((a, b));
                }
            foreach (var pair in now)
            {
                string message = contacts.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Tell(pair.Item1, message, pair.Item2);
                Tell(pair.Item2, message, pair.Item1);
            }
            // Pairs that stopped overlapping are just dropped here, so OnTriggerExit2D is never
            // sent, unlike Unity, which sends it.
            contacts = now;
        }

        static void Tell(Collider2D self, string message, Collider2D other)
        {
            if (self.destroyed || other.destroyed) return;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.attachedRigidbody;
            if (body is not null && !ReferenceEquals(body.gameObject, self.gameObject)) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && go.activeInHierarchy)
                        PlayerLoop.Call(c, message, new object[] { other });
        }

        /// <summary>
        /// Rotation is ignored and a PolygonCollider2D is tested as an axis-aligned box of its
        /// size, whereas Unity tests the actual rotated shapes.
        /// </summary>
        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (b is CircleCollider2D) { Collider2D t = a; a = b; b = t; }
            Vector2 ac = a.Center(), bc = b.Center();
            float dx = ac.x - bc.x, dy = ac.y - bc.y;
            if (b is CircleCollider2D)
                return dx * dx + dy * dy <= (a.Radius() + b.Radius()) * (a.Radius() + b.Radius());
            Vector2 bh = b.HalfSize();
            if (a is CircleCollider2D)
            {
                dx -= Math.Clamp(dx, -bh.x, bh.x);
                dy -= Math.Clamp(dy, -bh.y, bh.y);
                return dx * dx + dy * dy <= a.Radius() * a.Radius();
            }
            Vector2 ah = a.HalfSize();
            return Math.Abs(dx) <= ah.x + bh.x && Math.Abs(dy) <= ah.y + bh.y;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t is not null; t = t.parent)
                    foreach (Rigidbody2D r in t.gameObject.GetComponents<Rigidbody2D>()) return r;
                return null;
            }
        }

        internal Vector2 Center()
        {
            Vector3 s = transform.lossyScale;
            return (Vector2)transform.position + Vector2.Scale(offset, new Vector2(s.x, s.y));
        }

        internal float Radius()
        {
            Vector3 s = transform.lossyScale;
            return ((CircleCollider2D)this).radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }

        internal Vector2 HalfSize()
        {
            Vector3 s = transform.lossyScale;
            Vector2 size = this is BoxCollider2D ? ((BoxCollider2D)this).size : ((PolygonCollider2D)this).size;
            return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) * 0.5f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public float gravityScale { get; set; } = 1;
        Vector2 force;
        Vector2? target;

        public void MovePosition(Vector2 position) { target = position; }

        public void AddForce(Vector2 f) { force += f; }

        /// <summary>
        /// The position argument is ignored, so no torque results, whereas Unity also applies the
        /// torque of an off-centre force.
        /// </summary>
        public void AddForceAtPosition(Vector2 f, Vector2 position) { force += f; }

        internal void Integrate(float dt)
        {
            if (target.HasValue)
            {
                Vector3 p = transform.position;
                transform.position = new Vector3(target.Value.x, target.Value.y, p.z);
                target = null;
            }
            // A kinematic body returns here without moving by its velocity, whereas in Unity a
            // kinematic body still moves by its velocity and ignores only gravity and forces.
            if (isKinematic) { force = Vector2.zero; return; }
            velocity += (Physics2D.gravity * gravityScale + force) * dt;
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
            transform.Rotate(0, 0, angularVelocity * dt);
        }
    }
}
