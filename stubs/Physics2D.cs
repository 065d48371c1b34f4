// Stand-in for Unity's 2D physics (Box2D in the engine), plain: gravity pulls every Rigidbody2D, which moves
// by its velocity and stands on the top of a solid BoxCollider2D it comes down onto; OverlapCircle finds boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D { None, FreezeRotation }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public RigidbodyConstraints2D constraints;
        internal List<BoxCollider2D> contacts = new List<BoxCollider2D>();

        public void AddForce(Vector2 force)
        {
            velocity.x += force.x * Time.fixedDeltaTime / mass;
            velocity.y += force.y * Time.fixedDeltaTime / mass;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 Min => Corner(-0.5f);
        internal Vector2 Max => Corner(0.5f);

        Vector2 Corner(float side)
        {
            var at = transform.position;
            return new Vector2(at.x + offset.x + size.x * side, at.y + offset.y + size.y * side);
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Collision2D(GameObject gameObject) { this.gameObject = gameObject; }
    }

    public static class Physics2D
    {
        const float gravity = -9.81f;

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Boxes().FirstOrDefault(box =>
            {
                Vector2 min = box.Min, max = box.Max;
                float dx = point.x - Math.Clamp(point.x, min.x, max.x), dy = point.y - Math.Clamp(point.y, min.y, max.y);
                return (layerMask & (1 << box.gameObject.layer)) != 0 && dx * dx + dy * dy <= radius * radius;
            });

        static IEnumerable<BoxCollider2D> Boxes() => Object.FindObjectsOfType<BoxCollider2D>().Where(box => box.enabled);

        // One fixed step; a body's contact with a box begins when it comes to stand on it.
        internal static void Simulate(float deltaTime)
        {
            var solids = Boxes().Where(box => !box.isTrigger).ToArray();
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                // Every body falls at a fixed -9.81 with no gravity scale, and a body needs no
                // collider of its own to land, unlike in Unity.
                body.velocity.y += gravity * deltaTime;
                var from = body.transform.position;
                var to = from + body.velocity * deltaTime;
                var touching = new List<BoxCollider2D>();
                foreach (var box in solids.Where(box => box.gameObject != body.gameObject))
                {
                    Vector2 min = box.Min, max = box.Max;
                    // Only landing from above is handled. Bodies pass through a box's sides and
                    // underside, which would block them in Unity.
                    if (body.velocity.y <= 0 && to.x >= min.x && to.x <= max.x && to.y <= max.y && from.y >= min.y)
                    {
                        to.y = max.y;
                        touching.Add(box);
                    }
                }
                if (touching.Count > 0) body.velocity.y = 0;
                body.transform.position = to;
                foreach (var box in touching.Except(body.contacts)) body.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(box.gameObject));
                body.contacts = touching;
            }
        }
    }
}
