using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of prefabs kept for reuse: Create takes a free copy or makes one, Destroy deactivates a
/// copy back into the pool. At most capacity copies of one prefab count as free or in use.
/// </summary>
public static class GameObjectPool
{
    /// <summary>
    /// Copies of one prefab that may be in use at once; the scene sets it.
    /// </summary>
    public static int capacity = 20;

    private static readonly Dictionary<Component, List<Component>> _copies = new Dictionary<Component, List<Component>>();
    private static readonly HashSet<Component> _free = new HashSet<Component>();

    public static T Create<T>(T prefab) where T : Component
    {
        List<Component> copies = GetCopies(prefab);
        T obj = (T)copies.Find(a => _free.Contains(a));
        if (obj == null)
        {
            obj = Object.Instantiate(prefab);
            copies.Add(obj);
        }
        _free.Remove(obj);
        obj.gameObject.SetActive(true);
        return obj;
    }

    public static void Destroy(Component obj)
    {
        obj.gameObject.SetActive(false);
        _free.Add(obj);
    }

    /// <summary>
    /// How many more copies of the prefab may be in use now.
    /// </summary>
    public static int GetFreeObjectNum(Component prefab)
    {
        return capacity - GetCopies(prefab).FindAll(a => !_free.Contains(a)).Count;
    }

    /// <summary>
    /// The prefab's live copies; those destroyed with their scene are dropped.
    /// </summary>
    private static List<Component> GetCopies(Component prefab)
    {
        List<Component> copies;
        if (!_copies.TryGetValue(prefab, out copies))
        {
            copies = _copies[prefab] = new List<Component>();
        }
        copies.RemoveAll(a => !a);
        return copies;
    }
}
