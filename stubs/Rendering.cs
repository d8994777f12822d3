// Stand-in for Unity's engine (UnityEngine): sprites, the orthographic camera over a screen of set
// pixel size, 2D colliders and the pointer's ray. Nothing is drawn; the host prints what shows.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A unit sprite scaled by its transform.
    /// </summary>
    public class SpriteRenderer : Component
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public bool enabled = true;
        public int sortingOrder;

        public Bounds bounds
        {
            get { return new Bounds { size = transform.localScale }; }
        }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// The screen's size in pixels, set by the host.
        /// </summary>
        public int pixelWidth, pixelHeight;

        public float aspect
        {
            get { return (float)pixelWidth / pixelHeight; }
        }

        /// <summary>
        /// The camera of the first active object tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(); }
        }

        /// <summary>
        /// Screen pixels count from the bottom left; the view is orthographicSize high each side of
        /// the camera's centre.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(transform.position.x + (position.x / pixelWidth * 2f - 1f) * orthographicSize * aspect,
                transform.position.y + (position.y / pixelHeight * 2f - 1f) * orthographicSize,
                transform.position.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(((position.x - transform.position.x) / (orthographicSize * aspect) + 1f) / 2f * pixelWidth,
                ((position.y - transform.position.y) / orthographicSize + 1f) / 2f * pixelHeight,
                position.z - transform.position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray { origin = ScreenToWorldPoint(position) };
        }
    }

    /// <summary>
    /// A ray from the camera's plane, looking along z.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin;
    }

    /// <summary>
    /// A box the size of its object's transform, centred on it.
    /// </summary>
    public class Collider2D : Behaviour
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Every enabled 2D collider of an active object under the ray's point.
        /// </summary>
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                Vector3 centre = collider.transform.position;
                Vector3 size = collider.transform.localScale;
                if (collider.enabled && System.Math.Abs(ray.origin.x - centre.x) <= size.x / 2f
                    && System.Math.Abs(ray.origin.y - centre.y) <= size.y / 2f)
                {
                    hits.Add(new RaycastHit2D { collider = collider });
                }
            }
            return hits.ToArray();
        }
    }
}
