// A plain stand-in for the Unity engine: bodies, colliders, contacts and ray casts. Physics is not
// simulated: nothing moves a body by itself, and contacts come from the host through SendMessage.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Impulse, Acceleration }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += mode == ForceMode.Impulse ? force / mass : force * Time.deltaTime;
        }
    }

    /// <summary>
    /// A unit box scaled by its lossyScale around its position.
    /// </summary>
    public class Collider : Component
    {
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;

        /// <summary>
        /// The stand-in's own: the host makes the contact that it delivers.
        /// </summary>
        public Collision(GameObject other, params Vector3[] points)
        {
            gameObject = other;
            contacts = points.Select(p => new ContactPoint { point = p }).ToArray();
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>
        /// The nearest hit on the active colliders of the masked layers.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (GameObject g in GameObject.scene)
            {
                var collider = g.GetComponent<Collider>();
                if (collider == null || !g.activeInHierarchy || (layerMask & 1 << g.layer) == 0) continue;
                Vector3 c = g.transform.position, s = g.transform.lossyScale;
                float[] from = { origin.x, origin.y, origin.z }, along = { d.x, d.y, d.z }, centre = { c.x, c.y, c.z }, half = { Math.Abs(s.x) / 2, Math.Abs(s.y) / 2, Math.Abs(s.z) / 2 };
                float near = 0, far = best;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float lo = centre[i] - half[i], hi = centre[i] + half[i];
                    if (Math.Abs(along[i]) < 1e-6f) { if (from[i] < lo || from[i] > hi) near = far + 1; continue; }
                    float t1 = (lo - from[i]) / along[i], t2 = (hi - from[i]) / along[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far) continue;
                best = near;
                hitInfo.collider = collider;
                hitInfo.point = origin + d * near;
            }
            return hitInfo.collider != null;
        }
    }
}
