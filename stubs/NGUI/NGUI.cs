// Replacement for NGUI's widgets, buttons, toggles, event delegates, grid, scroll view and tweener (not NGUI's code): only what the project calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>Base of the drawn widgets.</summary>
public class UIWidget : MonoBehaviour { }

public class UILabel : UIWidget
{
    [SerializeField] private string _text = "";

    public string text { get { return _text; } set { _text = value ?? ""; } }
}

public class UISprite : UIWidget
{
    [SerializeField] private float _fillAmount = 1f;

    public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
    [SerializeField] private Texture _texture;

    public Texture mainTexture { get { return _texture; } set { _texture = value; } }
}

/// <summary>A callback: either a code delegate (not serialized) or a method name on a target (serialized, as scene files wire it).</summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] private MonoBehaviour _target;
    [SerializeField] private string _methodName;
    [SerializeField] private string _parameter;
    [NonSerialized] private Callback _callback;

    public EventDelegate(Callback call) { _callback = call; }
    public EventDelegate(MonoBehaviour target, string methodName, string parameter = null) { _target = target; _methodName = methodName; _parameter = parameter; }

    public bool isValid
    {
        get
        {
            if (_callback != null) return !(_callback.Target is UnityEngine.Object o) || o;
            return _target && !string.IsNullOrEmpty(_methodName);
        }
    }

    /// <summary>Runs the callback; false if there was nothing valid to run.</summary>
    public bool Execute()
    {
        if (!isValid) return false;
        if (_callback != null) { _callback(); return true; }
        var m = FindMethod(_target.GetType(), _methodName, _parameter != null);
        if (m == null)
        {
            Debug.LogError("EventDelegate: " + _target.GetType().Name + " has no method " + _methodName + "()");
            return false;
        }
        var ps = m.GetParameters();
        var args = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
            args[i] = i > 0 ? ps[i].DefaultValue : _parameter;
        try { m.Invoke(_target, args); }
        catch (TargetInvocationException e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        return true;
    }

    static MethodInfo FindMethod(Type type, string name, bool withParameter)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (; type != null; type = type.BaseType)
            foreach (var m in type.GetMethods(flags))
                if (m.Name == name && !m.IsGenericMethod && (withParameter ? m.GetParameters().Length > 0 && m.GetParameters()[0].ParameterType == typeof(string) : m.GetParameters().Length == 0)) return m;
        return null;
    }

    /// <summary>Runs each delegate of the list; the list may change while it runs.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; i++)
        {
            var d = list[i];
            if (d != null) d.Execute();
        }
    }
}

/// <summary>Runs onClick when the object is tapped (the "OnClick" message).</summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private void OnClick()
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        EventDelegate.Execute(onClick);
    }
}

/// <summary>A checkbox, or a radio button when group is non-zero (turning one on turns the others of its group off).</summary>
public class UIToggle : MonoBehaviour
{
    public int group;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public bool value
    {
        get { return startsActive; }
        set
        {
            if (startsActive == value) return;
            if (value && group != 0)
                foreach (var other in FindObjectsOfType<UIToggle>())
                    if (other != this && other.group == group && other.isActiveAndEnabled) other.value = false;
            startsActive = value;
            EventDelegate.Execute(onChange);
        }
    }

    private void OnClick()
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        value = group != 0 || !value;
    }
}

/// <summary>Code-side tap and press handlers on any object; only taps (the "OnClick" message) are raised.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go)
    {
        var listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    private void OnClick() { if (onClick != null) onClick(gameObject); }
}

/// <summary>The scroll offset is the transform's local position.</summary>
public class UIScrollView : MonoBehaviour
{
    /// <summary>A drag moves the view sideways; on release it centres on the nearest child.</summary>
    void OnDrag(Vector2 delta)
    {
        transform.localPosition = transform.localPosition + new Vector3(delta.x, 0, 0);
        var center = GetComponentInChildren<UICenterOnChild>();
        if (center != null) center.Recenter();
    }
}

/// <summary>Lays out its active children in a row, cellWidth apart, in child order.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(i * cellWidth, 0f, child.localPosition.z);
            i++;
        }
    }
}

/// <summary>Snaps the parent scroll view so that the child of this object nearest the centre sits at the centre.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public void Recenter()
    {
        var scrollView = GetComponentInParent<UIScrollView>();
        if (scrollView == null) return;
        var view = scrollView.transform;
        Transform nearest = null;
        float nearestX = 0f, best = float.MaxValue;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            float x = OffsetInView(child, view);
            float d = Mathf.Abs(x + view.localPosition.x);
            if (d < best) { best = d; nearest = child; nearestX = x; }
        }
        if (nearest == null) return;
        var p = view.localPosition;
        view.localPosition = new Vector3(-nearestX, p.y, p.z);
    }

    /// <summary>The child's x in the scroll view's own space (local offsets summed up to it).</summary>
    static float OffsetInView(Transform t, Transform view)
    {
        float x = 0f;
        for (; t != null && t != view; t = t.parent) x += t.localPosition.x;
        return x;
    }
}

/// <summary>Base of tweens: while enabled, moves tweenFactor towards 1 over duration seconds, then stops and runs onFinished.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float _factor;

    public float tweenFactor { get { return _factor; } set { _factor = Mathf.Clamp01(value); } }

    public void PlayForward() { enabled = true; }

    protected abstract void OnUpdate(float factor, bool isFinished);

    private void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        _factor += duration > 0f ? dt / duration : 1f;
        bool finished = _factor >= 1f - 1e-5f;
        _factor = finished ? 1f : Mathf.Clamp01(_factor);
        OnUpdate(_factor, finished);
        if (!finished) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }
}

/// <summary>An animated colour (the animator writes it).</summary>
public class AnimatedColor : MonoBehaviour
{
    public Color color = Color.white;
}
