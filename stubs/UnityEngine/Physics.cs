// Stand-in for the Unity engine, written from the scripts' calls: plain 2D physics. Each collider
// is taken as its axis-aligned box at its object's world position and scale.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Component
    {
        public bool enabled = true;
        internal abstract void Bounds(out Vector2 _min, out Vector2 _max);

        public bool OverlapPoint(Vector2 _point)
        {
            Bounds(out Vector2 min, out Vector2 max);
            return _point.x >= min.x && _point.x <= max.x && _point.y >= min.y && _point.y <= max.y;
        }

        internal bool Overlaps(Collider2D _other)
        {
            Bounds(out Vector2 min, out Vector2 max);
            _other.Bounds(out Vector2 otherMin, out Vector2 otherMax);
            return min.x < otherMax.x && otherMin.x < max.x && min.y < otherMax.y && otherMin.y < max.y;
        }

        /// <summary>The box around the given local points, placed and scaled as the object is.</summary>
        protected void Bounds(Vector2[] _points, out Vector2 _min, out Vector2 _max)
        {
            Vector3 scale = transform.lossyScale;
            Vector2[] world = _points.Select(p => (Vector2)transform.position + new Vector2(p.x * scale.x, p.y * scale.y)).ToArray();
            _min = new Vector2(world.Min(p => p.x), world.Min(p => p.y));
            _max = new Vector2(world.Max(p => p.x), world.Max(p => p.y));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override void Bounds(out Vector2 _min, out Vector2 _max) => Bounds(new[] { size * -0.5f, size * 0.5f }, out _min, out _max);
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        internal override void Bounds(out Vector2 _min, out Vector2 _max) => Bounds(points, out _min, out _max);
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public Vector2 velocity;
        /// <summary>Degrees a second.</summary>
        public float angularVelocity;
        public bool isKinematic;
        public float gravityScale = 1;

        /// <summary>
        /// In this stub _position is ignored and only velocity changes. In Unity, a force applied
        /// away from the centre of mass also turns the body.
        /// </summary>
        public void AddForceAtPosition(Vector2 _force, Vector2 _position) => velocity += _force * (Time.fixedDeltaTime / mass);
    }

    public class Collision2D
    {
        /// <summary>The other side's collider.</summary>
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public static class Physics2D
    {
        private static IEnumerable<Collider2D> Colliders() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled);

        /// <summary>Every collider the segment crosses, nearest first.</summary>
        public static RaycastHit2D[] LinecastAll(Vector2 _start, Vector2 _end)
        {
            Vector2 line = _end - _start;
            List<(float, RaycastHit2D)> hits = new List<(float, RaycastHit2D)>();
            foreach (Collider2D collider in Colliders())
            {
                collider.Bounds(out Vector2 min, out Vector2 max);
                float near = 0, far = 1;
                if (Clip(_start.x, line.x, min.x, max.x, ref near, ref far) && Clip(_start.y, line.y, min.y, max.y, ref near, ref far))
                {
                    hits.Add((near, new RaycastHit2D { collider = collider, point = _start + line * near }));
                }
            }
            return hits.OrderBy(h => h.Item1).Select(h => h.Item2).ToArray();
        }

        /// <summary>Narrows the line's span [near, far] to where it lies between min and max on one axis.</summary>
        private static bool Clip(float _start, float _line, float _min, float _max, ref float _near, ref float _far)
        {
            if (_line == 0)
            {
                return _start > _min && _start < _max;
            }
            float a = (_min - _start) / _line, b = (_max - _start) / _line;
            _near = Math.Max(_near, Math.Min(a, b));
            _far = Math.Min(_far, Math.Max(a, b));
            return _near <= _far;
        }

        /// <summary>Each body that is not kinematic falls, moves and turns; a move into a collider of
        /// an object with no body is undone, and both sides of each such contact hear of it.</summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => !b.isKinematic))
            {
                Collider2D[] own = body.GetComponentsInChildren<Collider2D>().Where(c => c.enabled).ToArray();
                // A collider whose object has a Rigidbody2D never blocks here, so moving bodies
                // pass through each other. In Unity, two bodies collide.
                Collider2D[] others = Colliders().Where(c => c.GetComponent<Rigidbody2D>() == null).Except(own).ToArray();
                Func<List<(Collider2D, Collider2D)>> touching = () =>
                    own.SelectMany(a => others.Where(a.Overlaps).Select(b => (a, b))).ToList();
                List<(Collider2D, Collider2D)> before = touching();
                Transform transform = body.transform;
                Vector3 position = transform.position;
                Quaternion rotation = transform.rotation;
                body.velocity += Vector2.up * (-9.81f * body.gravityScale * Time.fixedDeltaTime);
                transform.position = position + (Vector3)(body.velocity * Time.fixedDeltaTime);
                transform.rotation = rotation * Quaternion.Euler(0, 0, body.angularVelocity * Time.fixedDeltaTime);
                List<(Collider2D, Collider2D)> blocked = touching().Except(before).ToList();
                if (blocked.Count == 0)
                {
                    continue;
                }
                // A blocked move is undone and the body is stopped, where Unity pushes the
                // colliders apart instead. Each new contact sends OnCollisionStay2D on both sides,
                // where Unity sends OnCollisionEnter2D first.
                transform.position = position;
                transform.rotation = rotation;
                body.velocity = Vector2.zero;
                foreach ((Collider2D mine, Collider2D other) in blocked)
                {
                    Engine.Send(mine.gameObject, "OnCollisionStay2D", new Collision2D { collider = other });
                    Engine.Send(other.gameObject, "OnCollisionStay2D", new Collision2D { collider = mine });
                }
            }
        }
    }
}
