/*
 * Stores a car's main mesh and optional outline mesh as compact encoded arrays, and rebuilds them
 * into shared Mesh objects at runtime. Init merges the positions of both meshes into one table and
 * encodes every attribute. Awake, or a getMesh call from a child, runs Decompress once for each
 * mesh name. Decoded meshes go into a static cache keyed by the name plus ".main" or ".outline",
 * so instances that share a name reuse the first decode.
 */
using System.Collections.Generic;
using UnityEngine;


public class CarMeshData : MonoBehaviour
{
    [HideInInspector, SerializeField] byte[] positions;
    [HideInInspector, SerializeField] short[] mainPositionsIndices;
    [SerializeField][HideInInspector] byte[] mainUvs;
    [HideInInspector, SerializeField] byte[] mainColors;
    [HideInInspector, SerializeField] byte[] mainNormals;
    [HideInInspector, SerializeField] byte[] mainIndices;
    
    [HideInInspector, SerializeField] short[] outlinePositionsIndices;
    [HideInInspector, SerializeField] byte[] outlineNormals;
    [HideInInspector, SerializeField] byte[] outlineIndices;

    [HideInInspector, SerializeField] Bounds bounds;

    [SerializeField] string meshName;

    static Dictionary<string, Mesh> _cache = new Dictionary<string, Mesh>();

    /// <summary>
    /// Maps each vertex to an index in a position table that persists across calls. A new position
    /// takes the next slot, and a repeated position reuses its slot. Example: with an empty table,
    /// [A, B, A] returns [0, 1, 0] and leaves {A:0, B:1}. The index is read from Count before Add
    /// increments it.
    /// </summary>
    static short[] ExtractUniqueVertices(Dictionary<Vector3, short> uniqueVertices, Vector3[] vertices)
    {
        List<short> indices = new List<short>();
        foreach (var vertex in vertices)
        {
            if (uniqueVertices.ContainsKey(vertex))
            {
                indices.Add(uniqueVertices[vertex]);
            }
            else
            {
                indices.Add((short)uniqueVertices.Count);
                uniqueVertices.Add(vertex, (short)uniqueVertices.Count);
            }
        }

        return indices.ToArray();
    }

    public void Init(Mesh main, Mesh outline, string meshName)
    {
        var mainUniqueVertices = new Dictionary<Vector3, short>();
        mainPositionsIndices = ExtractUniqueVertices(mainUniqueVertices, main.vertices);
        if (outline != null)
        {
            // The outline is passed the same dictionary, so positions it shares with the main mesh
            // reuse the main entries and both meshes index one stored position array.
            outlinePositionsIndices = ExtractUniqueVertices(mainUniqueVertices, outline.vertices);
        }
        // Turns the dictionary into an array ordered by assigned index, which is the order the
        // stored index arrays refer to.
        var mainVertices = new Vector3[mainUniqueVertices.Count];
        foreach (var item in mainUniqueVertices)
        {
            mainVertices[item.Value] = item.Key;
        }

        // The bounds are snapped and then stored, because PositionCodec.Decode needs exactly these
        // bounds to undo the 16-bit quantization.
        bounds = PositionCodec.ComputeBoundingVolume(mainVertices);
        positions = PositionCodec.Encode(mainVertices, bounds, PositionCodec.Format.Compressed_48bit);
        mainUvs = TexcoordCodec.Encode(main, 0);
        mainColors = ColorsCodec.Encode(main);
        mainNormals = NormalsCodec.Encode(main);
        mainIndices = IndexCodec.Encode(main);

        if (outline != null)
        {
            outlineNormals = NormalsCodec.Encode(outline);
            outlineIndices = IndexCodec.Encode(outline);
        }

        this.meshName = meshName;
    }

    public string keyMain
    {
        get
        {
            return meshName + ".main";
        }
    }

    public string keyOutline
    {
        get
        {
            return meshName + ".outline";
        }
    }

    void Awake()
    {
        Decompress();
    }

    static Mesh CreateMesh(string meshName)
    {
        var mesh = new Mesh();
        mesh.name = meshName;
        mesh.hideFlags = HideFlags.DontSave;
        _cache.Add(meshName, mesh);
        return mesh;
    }

    void Decompress()
    {
        // If either key is already cached, this name has been decoded and the method returns. This
        // also keeps CreateMesh from adding a duplicate key, which Dictionary.Add rejects with an
        // exception.
        if (_cache.ContainsKey(keyMain) || _cache.ContainsKey(keyOutline))
        {
            return;
        }

        // Decodes the shared position table once; each mesh then expands it through its own index
        // array.
        var mainVertices = PositionCodec.Decode(positions, bounds);
        var mainMesh = CreateMesh(keyMain);
        var mainMeshVertices = new Vector3[mainPositionsIndices.Length];
        for (int i = 0; i < mainPositionsIndices.Length; i++)
        {
            mainMeshVertices[i] = mainVertices[mainPositionsIndices[i]];
        }
        // Vertices are assigned first because the texcoord and color decoders size their output
        // from mesh.vertexCount, and the triangle indices must refer to vertices that exist.
        mainMesh.vertices = mainMeshVertices;
        mainMesh.uv = TexcoordCodec.Decode(mainMesh, mainUvs);
        ColorsCodec.Decode(mainMesh, mainColors);
        NormalsCodec.Decode(mainMesh, mainNormals);
        IndexCodec.Decode(mainMesh, mainIndices);
        // Passing true releases the CPU-side copy, so the cached mesh can no longer be read from
        // script.
        mainMesh.UploadMeshData(true);

        if (outlinePositionsIndices != null)
        {
            var outlineMesh = CreateMesh(keyOutline);
            var outlineMeshVertices = new Vector3[outlinePositionsIndices.Length];
            for (int i = 0; i < outlinePositionsIndices.Length; i++)
            {
                outlineMeshVertices[i] = mainVertices[outlinePositionsIndices[i]];
            }
            outlineMesh.vertices = outlineMeshVertices;
            NormalsCodec.Decode(outlineMesh, outlineNormals);
            IndexCodec.Decode(outlineMesh, outlineIndices);
            outlineMesh.UploadMeshData(true);
        }

        // The encoded arrays are not needed once the cache holds the meshes, and clearing them
        // frees their memory. A later Decompress call returns on the cache hit before it reaches
        // them.
        positions = null;
        mainPositionsIndices = null;
        mainUvs = null;
        mainColors = null;
        mainNormals = null;
        mainIndices = null;
        outlinePositionsIndices = null;
        outlineNormals = null;
        outlineIndices = null;
    }

    /// <summary>
    /// Returns a cached mesh by full key, such as the name plus ".main". On a miss it finds the
    /// nearest CarMeshData on the caller or its parents, decodes it, and checks the cache again.
    /// Null means there was no such component or it produced no mesh under this key.
    /// </summary>
    public static Mesh getMesh(GameObject caller, string name)
    {
        if (_cache.ContainsKey(name))
        {
            return _cache[name];
        }

        var instance = caller.GetComponentInParent<CarMeshData>();
        if (instance != null)
        {
            instance.Decompress();
        }

        if (_cache.ContainsKey(name))
        {
            return _cache[name];
        }

        return null;
    }
}
