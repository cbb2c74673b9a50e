// A plain stand-in for the Unity engine's rendering, physics, UI, event and scene modules: only
// the members the game's scripts and the example call. PNG decoding is StbImageSharp's.
using System;
using System.Collections.Generic;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public bool LoadImage(byte[] data)
        {
            // Only the image's size is kept and its pixels are dropped, unlike Unity, whose
            // texture holds the decoded pixels.
            var image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            (width, height) = (image.Width, image.Height);
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot is ignored in this stub, unlike Unity, which stores it on the sprite.
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class LineRenderer : Component
    {
        /// <summary>
        /// A new line starts with no points here, unlike Unity, whose LineRenderer starts with two.
        /// </summary>
        [SerializeField] List<Vector3> points = new List<Vector3>();

        /// <summary>A larger count adds (0,0,0) points, a smaller one drops the last ones.</summary>
        public int positionCount
        {
            get => points.Count;
            set
            {
                if (value < points.Count) points.RemoveRange(value, points.Count - value);
                while (points.Count < value) points.Add(new Vector3());
            }
        }

        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
    }

    public class Collider2D : Component { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        /// <summary>Tests the ray against the scene's turned boxes, nearest first; a ray starting inside a box hits it at 0.</summary>
        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance)
        {
            var unit = (Vector2)((Vector3)direction).normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var box in Engine.InScene<BoxCollider2D>())
            {
                float angle = box.transform.rotation.eulerAngles.z;
                Vector2 from = Transform.Turn(origin - (Vector2)box.transform.position, -angle), way = Transform.Turn(unit, -angle);
                float near = 0, far = float.PositiveInfinity;
                foreach (var (o, d, half) in new[] { (from.x, way.x, box.size.x / 2), (from.y, way.y, box.size.y / 2) })
                {
                    if (d == 0) { if (Math.Abs(o) > half) far = -1; continue; }
                    float t1 = (-half - o) / d, t2 = (half - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near <= distance)
                    hits.Add(new RaycastHit2D { collider = box, distance = near, point = new Vector2(origin.x + unit.x * near, origin.y + unit.y * near) });
            }
            var nearest = hits.OrderBy(h => h.distance).Take(results.Length).ToArray();
            nearest.CopyTo(results, 0);
            return nearest.Length;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public GameObject pointerDrag;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Destroys every root not kept by DontDestroyOnLoad at once; sceneLoaded is raised at the
        /// start of the next frame, after the new scene's Awake and before its Start, as in Unity.</summary>
        public static void LoadScene(string sceneName)
        {
            // Unity finishes a scene load only in the next frame, so the old objects live out the
            // current one; here they are destroyed before LoadScene returns.
            foreach (var root in Engine.roots.ToList().Where(r => !r.gameObject.kept))
                Engine.DestroyNow(root);
            Engine.sceneLoadedPending = true;
        }

        internal static void RaiseSceneLoaded() => sceneLoaded?.Invoke(new Scene(), LoadSceneMode.Single);
    }
}
