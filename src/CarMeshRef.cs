/*
 * Holds a mesh key for a MeshFilter and fills the filter on Awake from CarMeshData's cache, which
 * decodes the parent's data first if it is not there yet.
 */
using UnityEngine;


public class CarMeshRef : MonoBehaviour
{
    [SerializeField] string meshName;
    [SerializeField] MeshFilter meshFilter;

    public void Init(string meshName)
    {
        meshFilter = GetComponent<MeshFilter>();

        if (meshFilter != null)
        {
            meshFilter.sharedMesh = null;
        }

        this.meshName = meshName;
    }

    void Awake()
    {
        if (meshFilter != null)
        {
            meshFilter.sharedMesh = CarMeshData.getMesh(gameObject, meshName);
        }
    }
}
