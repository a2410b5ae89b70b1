// Stand-in for the Unity engine's Shader, Material and Renderer family (no Unity here): data holders, nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>False: this stand-in renders nothing, so no shader runs.</summary>
        public bool isSupported => false;
        /// <summary>
        /// Gives a new shader for any name, unlike Unity, which returns null when no shader of that
        /// name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; name = shader ? shader.name : ""; }
        public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }

        T Get<T>(string key, T fallback) => props.TryGetValue(key, out object v) ? (T)v : fallback;
        public void SetFloat(string name, float value) { props[name] = value; }
        public float GetFloat(string name) => Get(name, 0f);
        public void SetColor(string name, Color value) { props[name] = value; }
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetTexture(string name, Texture value) { props[name] = value; }
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void SetTextureOffset(string name, Vector2 value) { props[name + "_Offset"] = value; }
        public Vector2 GetTextureOffset(string name) => Get(name + "_Offset", Vector2.zero);
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] shared = new Material[0];
        bool instanced;

        public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { sharedMaterials = new[] { value }; } }
        public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); instanced = false; } }

        /// <summary>The renderer's own copies of its materials, made on first use as Unity does.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced) { shared = shared.Select(m => m ? new Material(m) { name = m.name + " (Instance)" } : m).ToArray(); instanced = true; }
                return (Material[])shared.Clone();
            }
            set { sharedMaterials = value; instanced = true; }
        }

        public Material material { get { Material[] m = materials; return m.Length > 0 ? m[0] : null; } set { materials = new[] { value }; } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
        public Transform rootBone;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>This filter's own copy of its mesh (a new empty one when there is none), made on first use.</summary>
        public Mesh mesh
        {
            get { if (!owned) { sharedMesh = sharedMesh ? Mesh.Copy(sharedMesh) : new Mesh(); owned = true; } return sharedMesh; }
            set { sharedMesh = value; owned = true; }
        }
        bool owned;
    }
}
