// Stand-in for the Unity engine's physics (namespace UnityEngine), axis-aligned boxes and spheres
// only: gravity on non-kinematic bodies, frozen axes, a sphere bouncing off solid boxes by its
// material's bounciness, and OnTriggerEnter when a sphere starts to overlap a trigger box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
        internal readonly HashSet<Collider> overlapping = new HashSet<Collider>();
        bool kinematic;

        /// <summary>A kinematic body is moved by the scripts alone and keeps no velocity.</summary>
        public bool isKinematic
        {
            get { return kinematic; }
            set { kinematic = value; if (value) velocity = Vector3.zero; }
        }
    }

    public class PhysicMaterial
    {
        public float bounciness;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>A box around the object's position; rotation and scale are not taken into account.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public PhysicMaterial material = new PhysicMaterial();
    }

    public class Collision
    {
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        // Below this speed into a surface a body stops against it instead of bouncing, as in Unity.
        const float bounceThreshold = 2f;

        internal static void Step(float dt)
        {
            List<GameObject> active = Engine.objects.Where(o => o.activeSelf).ToList();
            List<BoxCollider> boxes = active.SelectMany(o => o.components.OfType<BoxCollider>()).Where(b => b.enabled).ToList();
            foreach (Rigidbody body in active.Select(o => o.GetComponent<Rigidbody>()).Where(b => b).ToList())
            {
                SphereCollider sphere = body.GetComponent<SphereCollider>();
                if (!sphere || !sphere.enabled) continue;
                if (!body.isKinematic && dt > 0)
                {
                    Vector3 v = body.velocity + gravity * dt;
                    if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                    if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                    if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                    body.transform.position += v * dt;
                    foreach (BoxCollider box in boxes.Where(b => !b.isTrigger))
                        Bounce(body.transform, sphere, box, ref v);
                    body.velocity = v;
                }
                foreach (BoxCollider trigger in boxes.Where(b => b.isTrigger))
                {
                    if (!Overlaps(body.transform.position, sphere.radius, trigger, out _, out _))
                        body.overlapping.Remove(trigger);
                    else if (body.overlapping.Add(trigger))
                    {
                        body.gameObject.SendMessage("OnTriggerEnter", trigger);
                        trigger.gameObject.SendMessage("OnTriggerEnter", sphere);
                    }
                }
            }
        }

        static bool Overlaps(Vector3 c, float radius, BoxCollider box, out Vector3 surface, out Vector3 normal)
        {
            Vector3 min = box.transform.position - box.size / 2, max = box.transform.position + box.size / 2;
            surface = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
            Vector3 d = c - surface;
            normal = d.normalized;
            if (d.magnitude > 0) return d.magnitude < radius;
            // The centre is inside: leave through the nearest face.
            float[] depth = { c.x - min.x, max.x - c.x, c.y - min.y, max.y - c.y, c.z - min.z, max.z - c.z };
            int face = Array.IndexOf(depth, depth.Min());
            normal = new Vector3(face == 0 ? -1 : face == 1 ? 1 : 0, face == 2 ? -1 : face == 3 ? 1 : 0, face == 4 ? -1 : face == 5 ? 1 : 0);
            surface = c + normal * depth[face];
            return true;
        }

        static void Bounce(Transform body, SphereCollider sphere, BoxCollider box, ref Vector3 v)
        {
            if (!Overlaps(body.position, sphere.radius, box, out Vector3 surface, out Vector3 normal)) return;
            body.position = surface + normal * sphere.radius;
            float into = -Vector3.Dot(v, normal);
            if (into > 0) v += normal * (into * (into > bounceThreshold ? 1 + sphere.material.bounciness : 1));
        }
    }
}
