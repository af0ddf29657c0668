// Stand-in for the engine: rendering parts that only keep their state; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        static Texture2D white;

        public static Texture2D whiteTexture
        {
            get
            {
                if (white == null)
                    white = new Texture2D { name = "UnityWhite" };
                return white;
            }
        }
    }

    public class Sprite : Object { }

    public class Font : Object { }

    /// <summary>Named colours (kept as vectors) and textures.</summary>
    public class MaterialPropertyBlock
    {
        internal Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        internal Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public void SetColor(string name, Color value) { vectors[name] = value; }

        /// <summary>Zero for a name never set.</summary>
        public Vector4 GetVector(string name)
        {
            Vector4 value;
            return vectors.TryGetValue(name, out value) ? value : new Vector4();
        }

        public void SetTexture(string name, Texture value) { textures[name] = value; }

        /// <summary>Null for a name never set.</summary>
        public Texture GetTexture(string name)
        {
            Texture value;
            return textures.TryGetValue(name, out value) ? value : null;
        }

        internal void CopyTo(MaterialPropertyBlock other)
        {
            other.vectors = new Dictionary<string, Vector4>(vectors);
            other.textures = new Dictionary<string, Texture>(textures);
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material() { }

        /// <summary>A copy with the same name and values.</summary>
        internal Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public void SetColor(string name, Color value) { colors[name] = value; }

        /// <summary>Black with no alpha for a name never set.</summary>
        public Color GetColor(string name)
        {
            Color value;
            return colors.TryGetValue(name, out value) ? value : new Color();
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
    }

    public static class Shader
    {
        static readonly HashSet<string> keywords = new HashSet<string>();

        public static void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }
    }

    public static class QualitySettings
    {
        /// <summary>The levels, lowest first; the game uses them as Low, Medium, High and VeryHigh.</summary>
        public static string[] names = { "Low", "Medium", "High", "VeryHigh" };

        static int level = 3;

        /// <summary>Clamped to the levels there are.</summary>
        public static void SetQualityLevel(int index) { level = System.Math.Clamp(index, 0, names.Length - 1); }
    }

    /// <summary>A triangle mesh; bounds follow the vertices.</summary>
    public class Mesh : Object
    {
        Vector3[] m_vertices = new Vector3[0];

        public Vector3[] vertices
        {
            // Hands out the stored array itself, so writing into it changes this mesh and the
            // bounds read next; Unity's getter returns a copy that has to be assigned back.
            get { return m_vertices; }
            set { m_vertices = value ?? new Vector3[0]; }
        }

        /// <summary>
        /// These getters, like vertices here, give the stored arrays rather than the copies Unity
        /// returns.
        /// </summary>
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];

        /// <summary>The box around the vertices, in the mesh's own space.</summary>
        public Bounds bounds
        {
            get
            {
                if (m_vertices.Length == 0)
                    return new Bounds();
                Vector3 min = m_vertices[0], max = m_vertices[0];
                foreach (Vector3 v in m_vertices)
                {
                    min = new Vector3(System.Math.Min(min.x, v.x), System.Math.Min(min.y, v.y), System.Math.Min(min.z, v.z));
                    max = new Vector3(System.Math.Max(max.x, v.x), System.Math.Max(max.y, v.y), System.Math.Max(max.z, v.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        /// <summary>
        /// Replaces this mesh with the given meshes, each moved by its transform, as one mesh (sub-meshes
        /// are not kept apart).
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
        {
            var verts = new List<Vector3>();
            var norms = new List<Vector3>();
            var uvs = new List<Vector2>();
            var tris = new List<int>();
            foreach (CombineInstance c in combine)
            {
                if (c.mesh == null)
                    continue;
                int offset = verts.Count;
                foreach (Vector3 v in c.mesh.vertices)
                    verts.Add(c.transform.MultiplyPoint(v));
                foreach (Vector3 n in c.mesh.normals)
                    norms.Add(c.transform.MultiplyVector(n).normalized);
                uvs.AddRange(c.mesh.uv);
                foreach (int t in c.mesh.triangles)
                    tris.Add(t + offset);
            }
            vertices = verts.ToArray();
            normals = norms.ToArray();
            uv = uvs.ToArray();
            triangles = tris.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Renderer : Component
    {
        [SerializeField]
        Material[] m_materials = new Material[0];
        [NonSerialized]
        bool instanced;
        [NonSerialized]
        MaterialPropertyBlock block;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set
            {
                if (m_materials.Length == 0)
                    m_materials = new Material[1];
                m_materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_materials.Clone(); }
            set { m_materials = (Material[])(value ?? new Material[0]).Clone(); }
        }

        /// <summary>The first material; on first use the renderer takes its own copies of its materials.</summary>
        public Material material
        {
            get { return materials.Length > 0 ? m_materials[0] : null; }
            set { sharedMaterial = value; instanced = true; }
        }

        /// <summary>This renderer's own copies of its materials, made on first use.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    for (int i = 0; i < m_materials.Length; i++)
                        if (m_materials[i] != null)
                            m_materials[i] = new Material(m_materials[i]);
                    instanced = true;
                }
                return (Material[])m_materials.Clone();
            }
            set { sharedMaterials = value; instanced = true; }
        }

        /// <summary>The world box around the mesh of the MeshFilter beside it; an empty box at the position without one.</summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                if (filter == null || filter.mesh == null || filter.mesh.vertices.Length == 0)
                    return new Bounds(transform.position, Vector3.zero);
                Bounds local = filter.mesh.bounds;
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    Vector3 w = m.MultiplyPoint(corner);
                    min = new Vector3(System.Math.Min(min.x, w.x), System.Math.Min(min.y, w.y), System.Math.Min(min.z, w.z));
                    max = new Vector3(System.Math.Max(max.x, w.x), System.Math.Max(max.y, w.y), System.Math.Max(max.z, w.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        /// <summary>Fills properties with this renderer's block, or empties it when none was set.</summary>
        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            (block ?? new MaterialPropertyBlock()).CopyTo(properties);
        }

        /// <summary>Replaces this renderer's block with a copy of properties.</summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block = new MaterialPropertyBlock();
            properties.CopyTo(block);
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        float startWidth;
        float endWidth;

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class ReflectionProbe : Behaviour
    {
        public UnityEngine.Rendering.ReflectionProbeRefreshMode refreshMode { get; set; }
        public Texture texture { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
    }

    /// <summary>Draws nothing.</summary>
    public static class Gizmos
    {
        /// <summary>
        /// Starts all-zero (clear black) here, while Unity's gizmo colour starts as white.
        /// </summary>
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
