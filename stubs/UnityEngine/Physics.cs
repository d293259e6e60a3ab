// A plain stand-in for the Unity engine: vectors and 2D physics (boxes, one falling body kind,
// raycasts, circle overlaps and trigger enters), with only the members that the game's scripts and
// the example call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 right
        {
            get { return new Vector2(1, 0); }
        }

        public static Vector2 down
        {
            get { return new Vector2(0, -1); }
        }

        public static Vector2 operator *(Vector2 v, float d)
        {
            return new Vector2(v.x * d, v.y * d);
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }
    }

    public struct LayerMask
    {
        public int value;
    }

    // The game only gives impulses.
    public enum ForceMode2D
    {
        Impulse
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    // An axis-aligned box around its object's position.
    public class Collider2D : Component
    {
        /// <summary>
        /// Unity's Collider2D is abstract and has no size; this class is a box that is added
        /// directly and never turns with its object's rotation, unlike Unity's BoxCollider2D.
        /// </summary>
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal Vector2 min
        {
            get { return new Vector2(transform.position.x - half(size.x, transform.localScale.x), transform.position.y - half(size.y, transform.localScale.y)); }
        }

        internal Vector2 max
        {
            get { return new Vector2(transform.position.x + half(size.x, transform.localScale.x), transform.position.y + half(size.y, transform.localScale.y)); }
        }

        static float half(float length, float scale)
        {
            return length * Math.Abs(scale) / 2;
        }

        internal bool overlaps(Collider2D other)
        {
            return min.x < other.max.x && other.min.x < max.x && min.y < other.max.y && other.min.y < max.y;
        }

        // How far along the ray it enters the box, or -1 when the ray misses it.
        internal float cross(Vector2 origin, Vector2 direction)
        {
            float near = 0, far = float.MaxValue;
            slab(origin.x, direction.x, min.x, max.x, ref near, ref far);
            slab(origin.y, direction.y, min.y, max.y, ref near, ref far);
            return near <= far ? near : -1;
        }

        static void slab(float origin, float direction, float low, float high, ref float near, ref float far)
        {
            if (direction == 0)
            {
                if (origin < low || origin > high)
                {
                    far = -1;
                }
                return;
            }
            float a = (low - origin) / direction, b = (high - origin) / direction;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
        }

        internal static IEnumerable<Collider2D> active()
        {
            return GameObject.active().SelectMany(gameObject => gameObject.components.OfType<Collider2D>());
        }
    }

    // Bodies have unit mass, fall under gravity, come to rest on top of colliders that are not
    // triggers and are pushed out of their sides.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity = velocity + force;
        }

        internal void fall()
        {
            Collider2D own = GetComponent<Collider2D>();
            float bottom = own.min.y;
            velocity.y -= 9.81f * Time.deltaTime;
            transform.localPosition = transform.localPosition + (Vector3)(velocity * Time.deltaTime);
            foreach (Collider2D ground in Collider2D.active())
            {
                if (ground.isTrigger || ground.gameObject == gameObject || !own.overlaps(ground))
                {
                    continue;
                }
                if (velocity.y <= 0 && bottom >= ground.max.y - 0.01f)
                {
                    transform.localPosition.y += ground.max.y - own.min.y;
                    velocity.y = 0;
                }
                else if (own.min.y < ground.max.y - 0.01f)
                {
                    // A body moved into a side is pushed back out by the shorter way.
                    float left = own.max.x - ground.min.x, right = ground.max.x - own.min.x;
                    transform.localPosition.x += left < right ? -left : right;
                }
            }
        }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Only the collider is filled in; Unity's hit also carries point, normal and distance.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = distance;
            foreach (Collider2D collider in Collider2D.active())
            {
                float along = collider.cross(origin, direction);
                if (along >= 0 && along <= nearest)
                {
                    nearest = along;
                    hit.collider = collider;
                }
            }
            return hit;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, LayerMask layerMask)
        {
            foreach (Collider2D collider in Collider2D.active())
            {
                float dx = point.x - Math.Clamp(point.x, collider.min.x, collider.max.x);
                float dy = point.y - Math.Clamp(point.y, collider.min.y, collider.max.y);
                if ((layerMask.value & 1 << collider.gameObject.layer) != 0 && dx * dx + dy * dy <= radius * radius)
                {
                    return collider;
                }
            }
            return null;
        }

        // The physics of one fixed step: bodies move, then a trigger that starts to overlap another
        // collider, where one of the two has a body, sends OnTriggerEnter2D to both objects.
        internal static void simulate()
        {
            // Only trigger enters are found: OnTriggerStay2D and OnTriggerExit2D are never sent,
            // unlike Unity.
            foreach (GameObject gameObject in GameObject.active())
            {
                gameObject.GetComponent<Rigidbody2D>()?.fall();
            }

            Collider2D[] colliders = Collider2D.active().ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    bool body = a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null;
                    if ((a.isTrigger || b.isTrigger) && body && a.gameObject != b.gameObject && a.overlaps(b))
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            enter(a, b);
                            enter(b, a);
                        }
                    }
                }
            }
            touching = now;
        }

        static void enter(Collider2D collider, Collider2D other)
        {
            foreach (MonoBehaviour behaviour in collider.gameObject.behaviours())
            {
                behaviour.send("OnTriggerEnter2D", other);
            }
        }
    }
}
