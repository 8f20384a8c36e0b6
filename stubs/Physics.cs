// Stand-in for UnityEngine's physics: Rigidbody, axis-aligned BoxCollider, RaycastHit and
// Physics.Raycast, and the step the engine runs each frame (gravity, push-out from solid boxes,
// OnCollisionEnter with a Collision and OnTriggerStay with a Collider). Rotation and scale do
// not touch the boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public bool detectCollisions = true;
        /// <summary>
        /// Never read here: the physics step never turns a body, so freezing rotation has nothing
        /// to stop.
        /// </summary>
        public RigidbodyConstraints constraints;

        public Quaternion rotation => transform.rotation;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;

        // A force over one step: v += F / m * dt.
        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force / mass * Time.deltaTime;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        internal virtual Vector3 Min => transform.position;
        internal virtual Vector3 Max => transform.position;

        // Takes part in contacts unless its body has detectCollisions off.
        internal bool Solid => rigidbody == null || rigidbody.detectCollisions;
        internal bool Moving => rigidbody != null && !rigidbody.isKinematic;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 Min => transform.position + center - size / 2;
        internal override Vector3 Max => transform.position + center + size / 2;
    }

    public class Collision
    {
        public Collider collider;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<T> All<T>() where T : Component =>
            Engine.objects.SelectMany(go => go.components.OfType<T>()).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) =>
            Raycast(origin, direction, out _, distance, layerMask);

        // The nearest box on a layer in the mask that the ray enters within the distance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            if (d.magnitude == 0) return false;
            foreach (var c in All<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
                float[] min = { c.Min.x, c.Min.y, c.Min.z }, max = { c.Max.x, c.Max.y, c.Max.z };
                for (int i = 0; i < 3; i++)
                {
                    if (dir[i] == 0)
                    {
                        if (o[i] < min[i] || o[i] > max[i]) enter = float.PositiveInfinity;
                        continue;
                    }
                    float t1 = (min[i] - o[i]) / dir[i], t2 = (max[i] - o[i]) / dir[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter < 0 || enter > exit || enter > distance) continue;
                if (hitInfo.collider == null || enter < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = c, distance = enter };
            }
            return hitInfo.collider != null;
        }

        static bool Overlap(Collider a, Collider b, float margin) =>
            a.Min.x < b.Max.x + margin && b.Min.x < a.Max.x + margin &&
            a.Min.y < b.Max.y + margin && b.Min.y < a.Max.y + margin &&
            a.Min.z < b.Max.z + margin && b.Min.z < a.Max.z + margin;

        internal static void Step()
        {
            foreach (var body in All<Rigidbody>().Where(b => !b.isKinematic))
            {
                if (body.useGravity) body.velocity += gravity * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
            }
            var colliders = All<Collider>();
            var solid = colliders.Where(c => c.Solid && !c.isTrigger).ToList();
            foreach (var c in solid.Where(c => c.Moving))
                foreach (var wall in solid.Where(w => !w.Moving && w.gameObject != c.gameObject && Overlap(c, w, 0)))
                    PushOut(c, wall);
            for (int i = 0; i < solid.Count; i++)
                foreach (var b in solid.Skip(i + 1).Where(b => b.gameObject != solid[i].gameObject && (solid[i].Moving || b.Moving)))
                {
                    var a = solid[i];
                    bool now = Overlap(a, b, 0.01f);
                    if (now && touching.Add((a, b)))
                    {
                        Message(a, "OnCollisionEnter", new Collision { collider = b });
                        Message(b, "OnCollisionEnter", new Collision { collider = a });
                    }
                    else if (!now) touching.Remove((a, b));
                }
            touching.RemoveWhere(p => p.Item1.gameObject.destroyed || p.Item2.gameObject.destroyed);
            // Only OnCollisionEnter and OnTriggerStay are sent here, never the Stay, Exit or
            // trigger Enter messages Unity also sends; and a collider is reported only if it has a
            // Rigidbody itself, while Unity also reports it when only the trigger has one.
            foreach (var trigger in colliders.Where(c => c.Solid && c.isTrigger))
                foreach (var c in colliders.Where(c => c.Solid && c.rigidbody != null && c != trigger && Overlap(c, trigger, 0)))
                {
                    Message(trigger, "OnTriggerStay", c);
                    Message(c, "OnTriggerStay", trigger);
                }
        }

        static void Message(Collider to, string message, object other)
        {
            foreach (var c in to.gameObject.components.ToArray()) Engine.Send(c, message, other);
        }

        // Moves the body out along the axis of least overlap and takes away its speed into the box.
        static void PushOut(Collider c, Collider wall)
        {
            Vector3 aMin = c.Min, aMax = c.Max, bMin = wall.Min, bMax = wall.Max;
            float[] depth = { Math.Min(aMax.x - bMin.x, bMax.x - aMin.x), Math.Min(aMax.y - bMin.y, bMax.y - aMin.y), Math.Min(aMax.z - bMin.z, bMax.z - aMin.z) };
            int axis = Array.IndexOf(depth, depth.Min());
            Vector3 n = axis == 0 ? new Vector3(1, 0, 0) : axis == 1 ? Vector3.up : Vector3.forward;
            if (Vector3.Dot(aMin + aMax - bMin - bMax, n) < 0) n = -n;
            var body = c.rigidbody;
            body.transform.position += n * depth[axis];
            float into = Vector3.Dot(body.velocity, n);
            if (into < 0) body.velocity -= n * into;
        }
    }
}
