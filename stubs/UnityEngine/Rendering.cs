// Stand-in for UnityEngine's Camera, Renderer, Texture, Material, Shader, Graphics, GL and Gizmos (not the
// engine's code): only what the project calls. Nothing is drawn; GL records its draw calls for tests.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour { }

    public class Renderer : Behaviour { }

    public class MeshRenderer : Renderer { }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) { }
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
    }

    public class Material : Object
    {
        public Material(Shader shader) { }

        /// <summary>Makes this material's pass (it has one, pass 0) the one GL draws with (recorded in GL.DrawCall).</summary>
        public bool SetPass(int pass)
        {
            if (pass != 0) return false;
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
        public const int QUADS = 7;

        /// <summary>Stand-in: what was drawn between a Begin and an End.</summary>
        public sealed class DrawCall
        {
            public int mode;
            public Material material;
            public int pass;
            public RenderTexture target;
            public bool ortho;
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
                mode = mode, material = material, pass = pass, target = RenderTexture.active, ortho = _ortho
            };
        }

        public static void TexCoord2(float x, float y) { _texcoord = new Vector2(x, y); }

        public static void Vertex3(float x, float y, float z)
        {
            if (_current == null) { Debug.LogError("GL.Vertex outside GL.Begin/GL.End"); return; }
            _current.vertices.Add(new Vector3(x, y, z));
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
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
