/*
 * Destroys every child object of the given parent, leaving the parent itself in place.
 */
using UnityEngine;

public static class GameObjectUtils
{
    public static void DestroyAllChildren(Transform parent)
    {
        foreach (Transform child in parent)
        {
            Object.Destroy(child.gameObject);
        }
    }
}
