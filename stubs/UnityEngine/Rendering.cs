// Stand-in for the Unity engine's API: cameras, renderers, materials, textures, meshes, particles, the Android bridge.
// Nothing is drawn; the components keep the values set on them and do the camera maths.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
        public float orthographicSize { get; set; } = 1f;
        public int cullingMask { get; set; } = -1;
        public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras) if (c.tag == "MainCamera") return c;
                return null;
            }
        }
        public static Camera[] allCameras { get { return Engine.FindAll(typeof(Camera), false).FindAll(o => ((Camera)o).isActiveAndEnabled).ConvertAll(o => (Camera)o).ToArray(); } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (orthographic) return new Vector3(l.x / (orthographicSize * aspect) * 0.5f + 0.5f, l.y / orthographicSize * 0.5f + 0.5f, l.z);
            float h = l.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (Mathf.Abs(h) < 1e-6f) h = 1e-6f;
            return new Vector3(l.x / (h * aspect) * 0.5f + 0.5f, l.y / h * 0.5f + 0.5f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hy = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 l = new Vector3((position.x - 0.5f) * 2f * hy * aspect, (position.y - 0.5f) * 2f * hy, position.z);
            return transform.position + transform.rotation * l;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// A plain stored reference with no copying, unlike Unity, whose Renderer.material makes an
        /// instance of the shared material the first time it is read.
        /// </summary>
        public Material material { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapTilingOffset { get; set; } = new Vector4(1, 1, 0, 0);
    }
    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new Shader carrying the name, unlike Unity, which gives null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
        internal override Object CloneAsset() { return new Material(this); }
        public Shader shader { get; set; }
        public Color color { get { object v; return props.TryGetValue("_Color", out v) ? (Color)v : Color.white; } set { SetColor("_Color", value); } }
        public void SetColor(string propertyName, Color color) { props[propertyName] = color; }
        public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        // Takes the size from a PNG header; other image data keeps the size given at construction.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            return true;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; private set; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
    }
    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class GUIStyle { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    // Android bridge: there is no Java VM here, calls do nothing.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
