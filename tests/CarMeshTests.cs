/*
 * Builds two synthetic grid meshes and hands them to a CarMeshData on a car object created between
 * Engine.BeginLoad and Engine.EndLoad. It then checks what the CarMeshRef components on the car
 * and on its outline child put into their MeshFilters. The rebuilt meshes are compared with the
 * sources vertex by vertex, within fixed tolerances for position, normal, uv and colour, while
 * triangle lists must match exactly. The vertex count is side squared, so the three cases cover
 * 100, 1600 and 4900 vertices.
 */
using System;
using UnityEngine;
using Xunit;

public class CarMeshTests
{
    /// <summary>
    /// Lays out side by side vertices row by row, with one triangle per grid cell in submesh 0 and
    /// three fixed triangles in submesh 1; the fixed indices reach side + 1 and 4, so side must be
    /// at least 3.
    /// </summary>
    static Mesh Grid(int side, float offset, bool oneAlpha)
    {
        var count = side * side;
        var vertices = new Vector3[count];
        var normals = new Vector3[count];
        var uv = new Vector2[count];
        var colors = new Color32[count];
        for (int i = 0; i < count; i++)
        {
            // Column i % side steps x by 0.37 and row i / side steps z by 0.53; with side 10,
            // vertex 23 is column 3, row 2, so x = 1.11 + offset and z = 1.06.
            vertices[i] = new Vector3(i % side * 0.37f + offset, Mathf.Sin(i) * 0.8f, i / side * 0.53f);
            normals[i] = new Vector3(Mathf.Sin(i), 0.5f, Mathf.Cos(i * 0.7f)).normalized;
            uv[i] = new Vector2(i % side / (float)side, 1f - i / side / (float)side);
            // The byte casts wrap, so channels repeat past 255; with side 40 the per-vertex alpha
            // (byte)i cycles through 0 to 255 several times.
            colors[i] = new Color32((byte)(i * 7), (byte)(i * 13), (byte)(i * 29), oneAlpha ? (byte)200 : (byte)i);
        }
        var triangles = new int[(side - 1) * (side - 1) * 3];
        for (int i = 0; i < triangles.Length / 3; i++)
        {
            // Cell i sits in row i / (side - 1) and column i % (side - 1), so v = row * side +
            // column; with side 10, cell 9 starts row 1, giving v = 10 and the triangle 10, 20,
            // 11.
            int v = i / (side - 1) * side + i % (side - 1);
            triangles[i * 3] = v;
            triangles[i * 3 + 1] = v + side;
            triangles[i * 3 + 2] = v + 1;
        }
        var mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.normals = normals;
        mesh.uv = uv;
        mesh.colors32 = colors;
        mesh.subMeshCount = 2;
        mesh.SetTriangles(triangles, 0);
        mesh.SetTriangles(new[] { 0, 1, side, 1, side + 1, side, 2, 3, 4 }, 1);
        return mesh;
    }

    /// <summary>
    /// Normals must point within a tiny angle of each other (dot product above 0.999), and every
    /// submesh's index list must be identical, order included.
    /// </summary>
    static void AssertClose(Mesh packed, Mesh rebuilt, float step)
    {
        var a = packed.vertices;
        var b = rebuilt.vertices;
        Assert.Equal(a.Length, b.Length);
        for (int i = 0; i < a.Length; i++)
        {
            Assert.True((a[i] - b[i]).magnitude <= step, "vertex " + i + ": " + a[i] + " / " + b[i]);
            Assert.True(Vector3.Dot(packed.normals[i], rebuilt.normals[i]) > 0.999f, "normal " + i);
        }
        for (int i = 0; i < packed.subMeshCount; i++)
        {
            Assert.Equal(packed.GetTriangles(i), rebuilt.GetTriangles(i));
        }
    }

    // 8-bit indices with one alpha, 12-bit and 16-bit with per-vertex alpha.
    [Theory]
    [InlineData(10, true)]
    [InlineData(40, false)]
    [InlineData(70, false)]
    public void PackedCarMeshesAreRebuiltIntoTheCacheWithinTheQuantisation(int side, bool oneAlpha)
    {
        Engine.Clear();
        var main = Grid(side, 0.1f, oneAlpha);
        var outline = Grid(side, 0.15f, oneAlpha);
        var name = "MeshTest" + side;

        Engine.BeginLoad();
        var car = new GameObject(name);
        var filter = car.AddComponent<MeshFilter>();
        car.AddComponent<CarMeshRef>().Init(name + ".main");
        car.AddComponent<CarMeshData>().Init(main, outline, name);
        var outlineFilter = new GameObject("Outline", typeof(MeshFilter));
        // The outline child names the ".outline" mesh, which comes from the outline mesh given to
        // the CarMeshData on its parent.
        outlineFilter.transform.parent = car.transform;
        outlineFilter.AddComponent<CarMeshRef>().Init(name + ".outline");
        Engine.EndLoad();

        // The reference woke first and decoded through its CarMeshData.
        var rebuilt = filter.sharedMesh;
        Assert.Equal(name + ".main", rebuilt.name);
        Assert.Same(rebuilt, CarMeshData.getMesh(car, name + ".main"));
        // A position tolerance of 64/65536, about 0.00098 units, used for both meshes.
        var step = 64f / 65536f;
        AssertClose(main, rebuilt, step);
        AssertClose(outline, outlineFilter.GetComponent<MeshFilter>().sharedMesh, step);
        // The outline comes back with no vertex colours even though its source had them.
        Assert.Empty(outlineFilter.GetComponent<MeshFilter>().sharedMesh.colors32);

        for (int i = 0; i < main.vertexCount; i++)
        {
            Assert.True((main.uv[i] - rebuilt.uv[i]).magnitude <= 2f * 2f / 65536f, "uv " + i);
            Color32 a = main.colors32[i], b = rebuilt.colors32[i];
            // Red and blue may be off by 4 and green by 2, while alpha must come back exactly,
            // whether it was the single value 200 or per vertex.
            Assert.True(Math.Abs(a.r - b.r) <= 4 && Math.Abs(a.g - b.g) <= 2 && Math.Abs(a.b - b.b) <= 4, "colour " + i);
            Assert.Equal(a.a, b.a);
        }
        // A name with no matching mesh gives null.
        Assert.Null(CarMeshData.getMesh(car, "Nothing.main"));
    }
}
