// Stand-in for UnityEngine's Camera, Renderer, Texture, Material, Shader, Graphics, GL and Gizmos (not the
// engine's code): only what the project calls. Nothing is drawn; GL records its draw calls for tests.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }

    public class Renderer : Behaviour
    {
        [SerializeField] private Material m_Material;
        private Material _instance;

        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; } }

        /// <summary>As in Unity: the first read copies the shared material into one owned by this renderer.</summary>
        public Material material
        {
            get
            {
                if (m_Material == null) return null;
                if (!ReferenceEquals(m_Material, _instance))
                {
                    _instance = new Material(m_Material);
                    _instance.name = m_Material.name + " (Instance)";
                    m_Material = _instance;
                }
                return m_Material;
            }
            set { m_Material = value; _instance = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public int depth { get; set; }

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

        /// <summary>Every name finds a shader here (the same one for the same name): the stand-in has no shader files.</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            if (!_shaders.TryGetValue(name, out s) || !s) _shaders[name] = s = new Shader { name = name };
            return s;
        }

        /// <summary>Settable in the stand-in; 1 by default.</summary>
        public int passCount { get; set; } = 1;
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            name = source.name;
        }

        public int passCount { get { return shader != null ? shader.passCount : 1; } }

        /// <summary>Makes this material's pass the one GL draws with (recorded in GL.DrawCall).</summary>
        public bool SetPass(int pass)
        {
            if (pass < 0 || pass >= passCount) return false;
            GL.material = this;
            GL.pass = pass;
            return true;
        }
    }

    public static class Graphics
    {
        /// <summary>Stand-in: the render target last set with SetRenderTarget.</summary>
        public static RenderTexture renderTarget { get; private set; }

        public static void SetRenderTarget(RenderTexture rt) { renderTarget = rt; }
    }

    public static class GL
    {
        public const int LINES = 1, LINE_STRIP = 2, TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7;

        /// <summary>Stand-in: what was drawn between a Begin and an End.</summary>
        public sealed class DrawCall
        {
            public int mode;
            public Material material;
            public int pass;
            public RenderTexture target;
            public bool ortho;
            public int matrixDepth;
            public List<Vector3> vertices = new List<Vector3>();
            public List<Vector2> texcoords = new List<Vector2>();
        }

        /// <summary>Stand-in: every draw call so far, oldest first; tests may clear it.</summary>
        public static readonly List<DrawCall> drawn = new List<DrawCall>();

        internal static Material material;
        internal static int pass;
        static readonly Stack<bool> _matrices = new Stack<bool>();
        static bool _ortho;
        static Vector2 _texcoord;
        static DrawCall _current;

        public static void PushMatrix() { _matrices.Push(_ortho); }

        public static void PopMatrix()
        {
            if (_matrices.Count == 0) { Debug.LogError("Matrix stack underflow"); return; }
            _ortho = _matrices.Pop();
        }

        public static void LoadOrtho() { _ortho = true; }

        public static void Begin(int mode)
        {
            _current = new DrawCall
            {
                mode = mode, material = material, pass = pass, target = RenderTexture.active,
                ortho = _ortho, matrixDepth = _matrices.Count
            };
        }

        public static void TexCoord2(float x, float y) { _texcoord = new Vector2(x, y); }

        public static void Vertex3(float x, float y, float z) { Vertex(new Vector3(x, y, z)); }

        public static void Vertex(Vector3 v)
        {
            if (_current == null) { Debug.LogError("GL.Vertex outside GL.Begin/GL.End"); return; }
            _current.vertices.Add(v);
            _current.texcoords.Add(_texcoord);
        }

        public static void End()
        {
            if (_current == null) { Debug.LogError("GL.End without GL.Begin"); return; }
            drawn.Add(_current);
            _current = null;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
