// Stand-in for the engine's 2D physics (UnityEngine): circles against axis-aligned boxes, in fixed
// steps of 0.02 s of scaled time. No gravity, no rotation; balls do not meet balls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        /// <summary>A kinematic body does not move; its trigger reports the boxes that it overlaps.</summary>
        public bool isKinematic;

        /// <summary>The engine's default force mode: f / mass over one 0.02 s step.</summary>
        public void AddForce(Vector2 force)
        {
            velocity += force / mass * Physics2D.Step;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal bool Takes() { return !destroyed && enabled && gameObject.activeInHierarchy; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        public const float Step = 0.02f;
        internal static HashSet<Tuple<Collider2D, Collider2D>> contacts = new HashSet<Tuple<Collider2D, Collider2D>>();
        static float pending;

        internal static void Simulate(float deltaTime)
        {
            for (pending += deltaTime; pending >= Step - 1E-06f; pending -= Step)
            {
                StepOnce();
            }
        }

        static void StepOnce()
        {
            var boxes = new List<BoxCollider2D>();
            var bodies = new List<Rigidbody2D>();
            foreach (GameObject obj in Engine.objects.ToArray())
            {
                BoxCollider2D box = obj.GetComponent<BoxCollider2D>();
                if (box != null && box.Takes())
                {
                    boxes.Add(box);
                }
                Rigidbody2D body = obj.GetComponent<Rigidbody2D>();
                if (body != null && obj.activeInHierarchy)
                {
                    bodies.Add(body);
                }
            }
            var touching = new HashSet<Tuple<Collider2D, Collider2D>>();
            foreach (Rigidbody2D body in bodies)
            {
                CircleCollider2D circle = body.GetComponent<CircleCollider2D>();
                BoxCollider2D own = body.GetComponent<BoxCollider2D>();
                if (!body.isKinematic && circle != null)
                {
                    Move(body, circle, boxes, touching);
                }
                else if (own != null && own.Takes() && own.isTrigger)
                {
                    foreach (BoxCollider2D box in boxes)
                    {
                        if (box != own && Overlap(own, box))
                        {
                            Trigger(own, box, touching);
                        }
                    }
                }
            }
            contacts = touching;
        }

        /// <summary>Moves a circle in steps no longer than its radius, so that it cannot pass through a box.</summary>
        static void Move(Rigidbody2D body, CircleCollider2D circle, List<BoxCollider2D> boxes, HashSet<Tuple<Collider2D, Collider2D>> touching)
        {
            Vector2 travel = body.velocity * Step;
            int parts = Math.Max(1, (int)Math.Ceiling(travel.magnitude / circle.radius));
            for (int part = 0; part < parts; part++)
            {
                body.transform.position += (Vector3)(body.velocity * (Step / parts));
                foreach (BoxCollider2D box in boxes)
                {
                    if (circle.Takes() && box.Takes() && box.gameObject != body.gameObject)
                    {
                        Meet(body, circle, box, touching);
                    }
                }
            }
        }

        static void Meet(Rigidbody2D body, CircleCollider2D circle, BoxCollider2D box, HashSet<Tuple<Collider2D, Collider2D>> touching)
        {
            Vector3 c = circle.transform.position;
            Vector3 b = box.transform.position;
            float halfX = box.size.x / 2, halfY = box.size.y / 2;
            float dx = c.x - Mathf.Clamp(c.x, b.x - halfX, b.x + halfX);
            float dy = c.y - Mathf.Clamp(c.y, b.y - halfY, b.y + halfY);
            float distance = (float)Math.Sqrt(dx * dx + dy * dy);
            if (distance >= circle.radius)
            {
                return;
            }
            if (box.isTrigger)
            {
                Trigger(circle, box, touching);
                return;
            }
            Vector3 normal = new Vector3(dx, dy, 0) / distance;
            float push = circle.radius - distance;
            if (distance == 0)
            {
                // The centre is inside the box: out through the nearest side.
                float left = c.x - (b.x - halfX), right = b.x + halfX - c.x, down = c.y - (b.y - halfY), up = b.y + halfY - c.y;
                float least = Math.Min(Math.Min(left, right), Math.Min(down, up));
                dx = least == left ? -1 : least == right ? 1 : 0;
                dy = dx != 0 ? 0 : least == down ? -1 : 1;
                normal = new Vector3(dx, dy, 0);
                push = circle.radius + least;
            }
            circle.transform.position += normal * push;
            // Each hit flips the velocity component that points into the box with no loss of
            // speed, as if bounciness were 1; Unity's default material has no bounce.
            if (Math.Abs(dx) >= Math.Abs(dy) && body.velocity.x * dx < 0)
            {
                body.velocity.x = -body.velocity.x;
            }
            if (Math.Abs(dy) >= Math.Abs(dx) && body.velocity.y * dy < 0)
            {
                body.velocity.y = -body.velocity.y;
            }
            Engine.SendToObject(body.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = box.gameObject });
            Engine.SendToObject(box.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = body.gameObject });
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            return Math.Abs(pa.x - pb.x) < (a.size.x + b.size.x) / 2 && Math.Abs(pa.y - pb.y) < (a.size.y + b.size.y) / 2;
        }

        /// <summary>Sends OnTriggerEnter2D to both objects once per entry.</summary>
        static void Trigger(Collider2D a, Collider2D b, HashSet<Tuple<Collider2D, Collider2D>> touching)
        {
            var pair = Tuple.Create(a, b);
            if (touching.Add(pair) && !contacts.Contains(pair))
            {
                Engine.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                Engine.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
            }
        }
    }
}
