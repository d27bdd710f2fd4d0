// Stand-in for UnityEngine's Mesh and MeshFilter (not the engine's code): only what the project calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0], _normals = new Vector3[0];
        Vector2[] _uv = new Vector2[0], _uv2 = new Vector2[0];
        Color32[] _colors32 = new Color32[0];
        readonly List<int[]> _submeshes = new List<int[]> { new int[0] };
        Bounds _bounds;

        public Mesh() { name = ""; }

        /// <summary>Setting vertices of another count drops the other vertex channels, and recomputes the bounds.</summary>
        public Vector3[] vertices
        {
            get { return Copy(_vertices); }
            set
            {
                _vertices = Copy(value) ?? new Vector3[0];
                int n = _vertices.Length;
                if (_normals.Length != n) _normals = new Vector3[0];
                if (_uv.Length != n) _uv = new Vector2[0];
                if (_uv2.Length != n) _uv2 = new Vector2[0];
                if (_colors32.Length != n) _colors32 = new Color32[0];
                _bounds = new Bounds(n == 0 ? Vector3.zero : _vertices[0], Vector3.zero);
                foreach (var v in _vertices) _bounds.Encapsulate(v);
            }
        }
        public Vector3[] normals { get { return Copy(_normals); } set { _normals = Channel(value); } }
        public Vector2[] uv { get { return Copy(_uv); } set { _uv = Channel(value); } }
        public Vector2[] uv2 { get { return Copy(_uv2); } set { _uv2 = Channel(value); } }
        public Color32[] colors32 { get { return Copy(_colors32); } set { _colors32 = Channel(value); } }
        public int vertexCount { get { return _vertices.Length; } }

        public int subMeshCount
        {
            get { return _submeshes.Count; }
            set
            {
                if (value < 0) throw new ArgumentException("subMeshCount can't be negative");
                while (_submeshes.Count > value) _submeshes.RemoveAt(_submeshes.Count - 1);
                while (_submeshes.Count < value) _submeshes.Add(new int[0]);
            }
        }

        public int[] GetTriangles(int submesh)
        {
            return Copy(_submeshes[submesh]);
        }

        /// <summary>
        /// Unity's SetTriangles rejects, with a logged error, indices at or beyond vertexCount and
        /// lengths that are not a multiple of three, and by default recomputes the bounds. This
        /// stub stores any array and leaves the bounds as the vertices setter left them.
        /// </summary>
        public void SetTriangles(int[] triangles, int submesh)
        {
            triangles = triangles ?? new int[0];
            _submeshes[submesh] = Copy(triangles);
        }

        /// <summary>Setting makes the mesh one submesh.</summary>
        public int[] triangles { set { subMeshCount = 1; SetTriangles(value, 0); } }

        public Bounds bounds { get { return _bounds; } set { _bounds = value; } }

        /// <summary>The stand-in keeps the data readable whatever markNoLongerReadable says, so tests can compare.</summary>
        public void UploadMeshData(bool markNoLongerReadable) { }

        T[] Channel<T>(T[] value)
        {
            return value == null ? new T[0] : Copy(value);
        }

        static T[] Copy<T>(T[] a) { return a == null ? null : (T[])a.Clone(); }
    }

    public class MeshFilter : Component
    {
        [SerializeField] private Mesh _mesh;

        public Mesh sharedMesh { get { return _mesh; } set { _mesh = value; } }
    }
}
