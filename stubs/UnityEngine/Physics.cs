// Stand-in for the Unity engine: box colliders, rigidbodies, spring joints, queries and the physics step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal virtual void Bounds(out Vector3 min, out Vector3 max) => min = max = transform.position;

        internal float Distance(Vector3 p)
        {
            Bounds(out Vector3 min, out Vector3 max);
            var nearest = new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));
            return Vector3.Distance(p, nearest);
        }
    }

    /// <summary>An axis-aligned box: center and size in local space, times the world scale.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            // Rotation is ignored, so the box always stays aligned with the world axes, unlike
            // Unity, whose box collider turns with its transform.
            Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale);
            var half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
            min = c - half;
            max = c + half;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public bool useGravity = true;
        Vector3 acceleration;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: acceleration += force / mass; break;
                case ForceMode.Acceleration: acceleration += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            if (away.magnitude < explosionRadius)
                AddForce(away.normalized * explosionForce * (1 - away.magnitude / explosionRadius));
        }

        internal void Integrate(float dt)
        {
            if (useGravity) acceleration += new Vector3(0, -9.81f, 0);
            foreach (var joint in gameObject.components.OfType<SpringJoint>())
            {
                Vector3 toAnchor = joint.connectedAnchor - transform.position;
                float distance = toAnchor.magnitude;
                float stretch = distance > joint.maxDistance ? distance - joint.maxDistance
                    : distance < joint.minDistance ? distance - joint.minDistance : 0;
                Vector3 dir = toAnchor.normalized;
                if (stretch != 0)
                    acceleration += dir * (joint.spring * stretch - joint.damper * Vector3.Dot(velocity, dir)) / mass;
            }
            velocity += acceleration * dt;
            acceleration = Vector3.zero;
            velocity *= Math.Max(0, 1 - drag * dt);
            transform.position += velocity * dt;
        }
    }

    public class SpringJoint : Component
    {
        /// <summary>
        /// autoConfigureConnectedAnchor and massScale are never read in this stub, and
        /// connectedAnchor serves only as a world point for Rigidbody.Integrate to pull toward.
        /// Unity computes the anchor itself when the flag is set and applies the mass scale.
        /// </summary>
        public bool autoConfigureConnectedAnchor = true;
        public Vector3 connectedAnchor;
        public float maxDistance, minDistance, spring = 10, damper = 0.2f, massScale = 1;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders(int layerMask = ~0)
        {
            return Host.Active().SelectMany(g => g.components).OfType<Collider>()
                .Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0);
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).Any(c => c.Distance(position) <= radius);
        }

        /// <summary>The nearest collider on the ray, skipping those that hold its start.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (var c in Colliders(layerMask))
            {
                c.Bounds(out Vector3 min, out Vector3 max);
                float near = 0, far = float.MaxValue;
                bool inside = true;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    inside &= origin[i] > min[i] && origin[i] < max[i];
                    if (Math.Abs(dir[i]) < 1e-9f)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) far = -1;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (!inside && near <= far && near <= best)
                {
                    best = near;
                    hitInfo = new RaycastHit { collider = c, point = origin + dir * near };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Overlap(Collider a, Collider b, out Vector3 push)
        {
            a.Bounds(out Vector3 aMin, out Vector3 aMax);
            b.Bounds(out Vector3 bMin, out Vector3 bMax);
            push = Vector3.zero;
            float least = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float up = bMax[i] - aMin[i], down = aMax[i] - bMin[i];
                if (up <= 1e-5f || down <= 1e-5f) return false;
                var axis = new Vector3(i == 0 ? 1 : 0, i == 1 ? 1 : 0, i == 2 ? 1 : 0);
                if (up < least) { least = up; push = axis * up; }
                if (down < least) { least = down; push = axis * -down; }
            }
            return true;
        }

        /// <summary>Moves the rigidbodies, pushes them out of solid colliders, then sends OnTriggerEnter.</summary>
        internal static void Step(float dt)
        {
            var all = Colliders().ToList();
            // Colliders that have a rigidbody are left out of solid, so two rigidbodies pass
            // through each other here, unlike Unity, where they collide.
            var solid = all.Where(c => !c.isTrigger && !c.attachedRigidbody).ToList();
            foreach (var rb in Host.Active().SelectMany(g => g.components).OfType<Rigidbody>().ToList())
            {
                rb.Integrate(dt);
                foreach (var own in rb.gameObject.components.OfType<Collider>().Where(c => c.enabled && !c.isTrigger))
                    foreach (var s in solid)
                        if (Overlap(own, s, out Vector3 push))
                        {
                            rb.transform.position += push;
                            Vector3 n = push.normalized;
                            float into = Vector3.Dot(rb.velocity, n);
                            if (into < 0) rb.velocity -= n * into;
                        }
            }

            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Only OnTriggerEnter is ever sent. Unity also sends OnTriggerStay while a
                    // pair keeps overlapping and OnTriggerExit when it separates.
                    if (!a.isTrigger && !b.isTrigger || a.attachedRigidbody == b.attachedRigidbody || !Overlap(a, b, out _)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            touching = now;
            foreach (var (a, b) in entered)
            {
                Host.Send(a.gameObject, "OnTriggerEnter", b);
                Host.Send(b.gameObject, "OnTriggerEnter", a);
            }
        }
    }
}
