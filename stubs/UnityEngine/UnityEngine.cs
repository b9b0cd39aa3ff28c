// Stand-in for the Unity engine: called members only; it draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Rect
    {
        public float width, height;
        /// <summary>
        /// The position is dropped here, while Unity's Rect keeps x and y.
        /// </summary>
        public Rect(float x, float y, float width, float height) { this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public static class Time
    {
        /// <summary>
        /// This is a writable field here, while Unity's Time.time is a read-only property.
        /// </summary>
        public static float time;

        // Stand-in only: the frame loop.
        public static void Advance(float seconds) { time += seconds; foreach (MonoBehaviour b in MonoBehaviour.awake) b.Frame(); }
    }

    public class Object
    {
        public string name;

        // As Unity does: copies the parts and their public fields, repointed at copied parts; wakes them.
        public static GameObject Instantiate(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            foreach (KeyValuePair<Object, Object> p in map)
            {
                foreach (FieldInfo f in p.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    object v = f.GetValue(p.Key);
                    Object[] a = v is Object[] ? (Object[])((Object[])v).Clone() : new[] { v as Object };
                    for (int i = 0; i < a.Length; i++) if (a[i] != null && map.ContainsKey(a[i])) a[i] = map[a[i]];
                    f.SetValue(p.Value, v is Object[] ? a : v is Object ? a[0] : v);
                }
            }
            foreach (Component c in map.Values) c.Wake();
            return copy;
        }

        static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name, while Unity names a clone with "(Clone)"
            // appended.
            GameObject n = new GameObject(g.name);
            map[g.transform] = n.transform;
            foreach (Component c in g.components)
            {
                Component k = (Component)Activator.CreateInstance(c.GetType());
                k.gameObject = n;
                n.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in g.transform.children) Copy(child.gameObject, map).transform.SetParent(n.transform);
            return n;
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        public GameObject(string name) { this.name = name; transform = new Transform { gameObject = this }; }

        // As in Unity, a new behaviour wakes at once.
        public T AddComponent<T>() where T : Component, new() { T c = new T { gameObject = this }; components.Add(c); c.Wake(); return c; }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        internal virtual void Wake() { }
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localScale = new Vector3(1f, 1f, 1f);
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// This only adds the child to the new parent's list; unlike Unity, the child is not
        /// removed from an old parent and gets no parent reference.
        /// </summary>
        public void SetParent(Transform parent) { parent.children.Add(this); }
        public Transform GetChild(int index) { return children[index]; }
    }

    public class MonoBehaviour : Component
    {
        internal static readonly List<MonoBehaviour> awake = new List<MonoBehaviour>();
        bool started;
        internal override void Wake() { Call("Awake"); awake.Add(this); }
        internal void Frame() { if (!started) Call("Start"); started = true; Call("Update"); }
        // As Unity does, finds these private methods by name.
        void Call(string method) { GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, null); }
    }

    public enum TextureFormat { RGBA32 }
    public enum TextureWrapMode { Repeat }
    public enum FilterMode { Bilinear = 1 }

    public class Texture2D : Object
    {
        public int width, height;
        public TextureWrapMode wrapMode;
        public FilterMode filterMode;
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite { rect = rect }; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
        public void SetVertices(List<Vector3> v) { vertices = v.ToArray(); }
        /// <summary>
        /// SetUVs, SetNormals and RecalculateBounds store nothing here, unlike Unity's Mesh, which
        /// keeps UVs, normals and bounds.
        /// </summary>
        public void SetUVs(int channel, List<Vector2> v) { }
        public void SetNormals(List<Vector3> v) { }
        public void SetTriangles(List<int> t, int submesh) { triangles = t.ToArray(); }
        public void RecalculateBounds() { }
    }

    /// <summary>
    /// Any name gives a new shader here, while Unity returns null when no shader has that name.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) { return new Shader(); } }

    public class Material : Object
    {
        public Texture2D mainTexture;
        public Material(Shader shader) { }
    }

    public class MeshFilter : Component { public Mesh sharedMesh; }

    public class MeshRenderer : Component { public Material sharedMaterial; }
}
