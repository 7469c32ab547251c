// Stand-in for Unity's asset and rendering types (Sprite, Texture, Material, Mesh, Renderer, Camera,
// AudioClip, AudioSource, ParticleSystem, AnimationCurve, Gizmos). They keep the values they are
// given and answer from them; nothing is rendered, played or animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// The texture and pivot arguments are dropped, and pivot keeps its default. Unity's sprite
        /// keeps both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { rect = rect }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source) { foreach (var p in source.props) props[p.Key] = p.Value; name = source.name; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } }
        T Get<T>(string name, T fallback) { object v; return props.TryGetValue(name, out v) && v is T t ? t : fallback; }
        public void SetColor(string name, Color value) { props[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetTexture(string name, Texture value) { props[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
    }

    public sealed class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        /// <summary>A copy each way, as in Unity.</summary>
        public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
        /// <summary>
        /// Unlike vertices, these properties hand out and store the caller's own array. Unity
        /// copies these arrays each way too.
        /// </summary>
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        /// <summary>
        /// This stub leaves normals unchanged. Unity computes normals here from the vertices and
        /// triangles.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public sealed class MeshFilter : Component
    {
        Mesh _mesh;
        public Mesh sharedMesh { get; set; }
        /// <summary>The object's own copy of the shared mesh, made on first use as Unity does.</summary>
        public Mesh mesh
        {
            get
            {
                if (_mesh == null)
                {
                    _mesh = new Mesh { name = sharedMesh == null ? "Mesh" : sharedMesh.name + " Instance" };
                    if (sharedMesh != null)
                    {
                        _mesh.vertices = (Vector3[])sharedMesh.vertices.Clone();
                        _mesh.triangles = (int[])sharedMesh.triangles.Clone();
                        _mesh.normals = (Vector3[])sharedMesh.normals.Clone();
                        _mesh.uv = (Vector2[])sharedMesh.uv.Clone();
                    }
                    sharedMesh = _mesh;
                }
                return _mesh;
            }
        }
    }

    public class Renderer : Component
    {
        Material[] _shared = new Material[0];
        Material[] _instances;
        public bool enabled { get; set; } = true;
        /// <summary>The renderer's own copies of its materials, made on first use as Unity does.</summary>
        public Material[] materials
        {
            get
            {
                if (_instances == null)
                {
                    _instances = new Material[_shared.Length];
                    for (int i = 0; i < _shared.Length; i++) _instances[i] = _shared[i] == null ? null : new Material(_shared[i]) { name = _shared[i].name + " (Instance)" };
                    _shared = (Material[])_instances.Clone();
                }
                return (Material[])_instances.Clone();
            }
            set { _shared = (Material[])value.Clone(); _instances = (Material[])value.Clone(); }
        }
        public Material material
        {
            get { if (_shared.Length == 0) _shared = new[] { new Material() }; return materials[0]; }
        }
    }
    public class MeshRenderer : Renderer { }
    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called. In Unity it turns false by itself once the
        /// clip has finished.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public AnimationCurve() { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool enableEmission { get; set; } = true;
        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            isPlaying = true;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) p.isPlaying = true;
        }
    }
}

namespace UnityEngine.Serialization
{
    // EasySetting.cs imports this namespace and uses nothing from it.
    internal static class NamespaceMarker { }
}
