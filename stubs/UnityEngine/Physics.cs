// Part of the stand-in for the Unity engine: cameras, box colliders and ray casts (no simulation).
using System;

namespace UnityEngine
{
    /// <summary>A camera; nothing is rendered.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    /// <summary>A collider; only its shape matters here.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>A box in its transform's space.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    /// <summary>A ray; the direction is normalized.</summary>
    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    /// <summary>Where a ray met a collider.</summary>
    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform => collider != null ? collider.transform : null;
    }

    /// <summary>Layers by name: Unity's built-in ones and the game's "Arrow" (8).</summary>
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Arrow" };

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    /// <summary>Ray casts against the boxes of the active, enabled box colliders.</summary>
    public static class Physics
    {
        /// <summary>The nearest box the ray enters within maxDistance (a box around the origin is not hit).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = default;
            bool found = false;
            foreach (Component c in Engine.components)
            {
                if (!(c is BoxCollider box) || !box.enabled || !box.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector3 o = box.transform.InverseTransformPoint(ray.origin) - box.center;
                Vector3 d = box.transform.InverseTransformPoint(ray.origin + ray.direction) - box.center - o;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float half = Math.Abs(box.size[i]) / 2;
                    if (Math.Abs(d[i]) < 1e-9f)
                    {
                        miss = Math.Abs(o[i]) > half;
                        continue;
                    }
                    float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                if (miss || near < 0 || near > maxDistance || found && near >= hitInfo.distance)
                {
                    continue;
                }
                found = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(near), distance = near, collider = box };
            }
            return found;
        }
    }
}
