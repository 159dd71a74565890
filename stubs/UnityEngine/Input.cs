// Stand-in for the engine's input, camera and physics: input is set by the host for one frame, the
// camera is a plain orthographic mapping (one world unit a pixel, origin at the screen centre) and
// Raycast hits the BoxColliders of active objects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { B, Escape }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool mouseDown;

        public static Vector3 mousePosition { get; private set; }

        public static Touch[] touches { get { return touchList.ToArray(); } }

        public static int touchCount { get { return touchList.Count; } }

        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        /// <summary>A finger put down at a screen point this frame; the engine also reports it as the mouse.</summary>
        public static void Tap(Vector3 screenPoint)
        {
            touchList.Add(new Touch { position = screenPoint, phase = TouchPhase.Began });
            Press(screenPoint);
        }

        /// <summary>A bare mouse press this frame.</summary>
        public static void Press(Vector3 screenPoint)
        {
            mousePosition = screenPoint;
            mouseDown = true;
        }

        public static void PressKey(KeyCode key) { keys.Add(key); }

        internal static void Clear()
        {
            touchList.Clear();
            keys.Clear();
            mouseDown = false;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The camera's own position, size and projection are ignored, so every camera maps the
        /// screen in the same way.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray { origin = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, -1000f) };
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x + Screen.width / 2f, position.y + Screen.height / 2f, position.z);
        }
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>
        /// The ray has no direction. The hit is the enabled BoxCollider under the ray's x and y
        /// with the smallest z, and box rotation is ignored, unlike Unity, which casts along a
        /// direction through any collider shape.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            float x = ray.origin.x, y = ray.origin.y;
            BoxCollider best = null;
            foreach (GameObject root in Engine.Roots)
            {
                foreach (BoxCollider box in root.GetComponentsInChildren<BoxCollider>())
                {
                    if (!box.enabled) continue;
                    Vector3 c = box.transform.position;
                    Vector3 half = Vector3.Scale(box.transform.lossyScale, box.size) * 0.5f;
                    if (System.Math.Abs(x - c.x) > System.Math.Abs(half.x) || System.Math.Abs(y - c.y) > System.Math.Abs(half.y)) continue;
                    if (c.z - ray.origin.z > distance) continue;
                    if (best == null || c.z < best.transform.position.z) best = box;
                }
            }
            if (best == null) return false;
            hit = new RaycastHit { collider = best };
            return true;
        }
    }
}
