using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Does the engine's part with the game's scene: builds its objects as the scene file would, each
/// area in its own file, and delivers taps, keys and time as the device would.
/// </summary>
public static partial class Scene
{
    static readonly List<IScreen> screenPrefabs = new List<IScreen>();

    public static void Build()
    {
        Engine.Clear();
        screenPrefabs.Clear();
        Engine.BeginLoad();
        BuildSettings();
        BuildGame();
        BuildEvents();
        BuildCars();
        BuildResults();
        BuildScreens();
        Engine.EndLoad();
    }

    static GameObject Obj(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent, typeof(T)).GetComponent<T>();
    }

    static UILabel Label(string name, Transform parent, string text)
    {
        var label = Add<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    static UIButton Button(string name, Transform parent)
    {
        return Obj(name, parent, typeof(BoxCollider), typeof(UIButton)).GetComponent<UIButton>();
    }

    static Animator Anim(string name, Transform parent)
    {
        return Add<Animator>(name, parent);
    }

    static T Prefab<T>(T obj) where T : UnityEngine.Object
    {
        return Engine.Asset(obj);
    }

    static void Set(object target, string field, object value)
    {
        Engine.Set(target, field, value);
    }

    public static GameObject Find(string name)
    {
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.name == name)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// A tap on the active object of that name, as the UI delivers it: not through a disabled collider.
    /// </summary>
    public static bool Click(string name)
    {
        var go = Find(name);
        var collider = go ? go.GetComponent<Collider>() : null;
        if (!go || (collider != null && !collider.enabled))
        {
            return false;
        }
        go.SendMessage("OnClick");
        Engine.Frame();
        return true;
    }

    /// <summary>
    /// A drag of the active object of that name, sideways by dx, as the UI delivers it.
    /// </summary>
    public static bool Drag(string name, float dx)
    {
        var go = Find(name);
        if (!go)
        {
            return false;
        }
        go.SendMessage("OnDrag", new Vector2(dx, 0));
        Engine.Frame();
        return true;
    }

    public static void Key(KeyCode key)
    {
        Engine.keysDown = new[] { key };
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        Engine.Run(seconds);
    }

    public static List<string> Labels()
    {
        var texts = new List<string>();
        foreach (var label in UnityEngine.Object.FindObjectsOfType<UILabel>())
        {
            texts.Add(label.name + ": " + label.text);
        }
        return texts;
    }
}
