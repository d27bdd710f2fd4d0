/*
 * Singleton that owns every screen and the shared widget overlay. On enable it makes one hidden
 * instance per registered screen prefab and builds the widgets, then selects the initial screen.
 * Screens are chosen by prefab, name, ScreenType or component type. All of these end in
 * SelectScreenByLink, which swaps instances, sets widget visibility from the new screen's flags
 * and records a back link for PopScreen. Prefabs act as keys throughout, while instances are what
 * is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenController : SingletonMonoBehaviour<ScreenController>
{
    /// <summary>
    /// False when there is no instance, and also during the first screen selection in OnEnable,
    /// because the flag is set only after that selection.
    /// </summary>
    public static bool isInited
    {
        get { return _instance != null ? _instance._isInited : false; }

    }
    /// <summary>
    /// Maps the current prefab to its live instance, so it is valid only once a screen has been
    /// selected.
    /// </summary>
    public IScreen currentScreen
    {
        get { return _prefabToInstance[_currentScreenPrefab]; }
    }
    public IScreen currentScreenPrefab
    {
        get { return _currentScreenPrefab; }
    }
    /// <summary>
    /// Holds the previous prefab, not its instance; it is null after the first selection.
    /// </summary>
    public IScreen prevScreen { get; private set; }
    public WidgetQuest widgetQuest { get { return _widgetQuest; } }
    public Vector3 widgetDonutScreenPosition { get { return _widgetDonut.ScreenPosition; } }
    [SerializeField]
    private IScreen _initialScreenPrefab;

    [SerializeField]
    private List<IScreen> _screens = new List<IScreen>();

    [SerializeField]
    private GameObject _widgetsPrefab;

    bool _isInited = false;

    private GameObject _widgets;
    private WidgetDonut _widgetDonut;
    private WidgetScore _widgetScore;
    private WidgetBackButton _widgetBackButton;
    private WidgetQuest _widgetQuest;
    private WidgetPause _widgetPause;
    private WidgetDistance _widgetDistance;
    private IScreen _currentScreenPrefab;

    /// <summary>
    /// Prefab to live instance; filled by InstantiateScreen and cleared on disable.
    /// </summary>
    private Dictionary<IScreen, IScreen> _prefabToInstance = new Dictionary<IScreen, IScreen>();
    /// <summary>
    /// Prefab name to prefab; names must be unique, because Add throws on a duplicate.
    /// </summary>
    private Dictionary<string, IScreen> _nameToPrefab = new Dictionary<string, IScreen>();
    /// <summary>
    /// Maps each screen prefab to the prefab that was current before it was entered with
    /// updateBackLink set; PopScreen follows these entries.
    /// </summary>
    private Dictionary<IScreen, IScreen> _backLinks = new Dictionary<IScreen, IScreen>();

    /// <summary>
    /// Does nothing when the prefab is already current and returns it unchanged. screenPrefab must
    /// be a registered prefab, or the lookup throws. The widgets must already be extracted, which
    /// is why OnEnable builds them before the first selection.
    /// </summary>
    public IScreen SelectScreenByLink(IScreen screenPrefab, bool updateBackLink = true)
    {
        if (_currentScreenPrefab != screenPrefab)
        {
            if (_currentScreenPrefab)
            {
                _prefabToInstance[_currentScreenPrefab].Deactivate();
            }

            prevScreen = _currentScreenPrefab;

            var newScreen = _prefabToInstance[screenPrefab];
            newScreen.Activate();
            _widgetDonut.SetActive(newScreen.showWidgetGold);
            _widgetScore.SetActive(newScreen.showWidgetScore);
            _widgetBackButton.SetActive(newScreen.showBackButton);
            _widgetPause.SetActive(newScreen.showWidgetPause);
            _widgetDistance.SetActive(newScreen.showWidgetDistance);
            // Back navigation passes false here, so going back does not overwrite the link and
            // make two screens point at each other.
            if(updateBackLink)
                _backLinks[screenPrefab] = _currentScreenPrefab;
            _currentScreenPrefab = screenPrefab;

            ActionExtensions.SafetyInvoke(onScreenSelect, newScreen);
        }

        return _currentScreenPrefab;
    }

    public IScreen SelectScreen(string screenName, bool updateBackLink = true)
    {
        return SelectScreenByLink(_nameToPrefab[screenName], updateBackLink);
    }

    public IScreen SelectScreen(ScreenType screenType, bool updateBackLink = true)
    {
        var screenName = ScreenTypeConverter.GetScreenName(screenType);
        return SelectScreen(screenName, updateBackLink);
    }

    /// <summary>
    /// Looks for T on the registered prefabs, not the instances, and selects the first one found;
    /// it logs an error and returns null if none has T.
    /// </summary>
    public IScreen SelectScreen<T>(bool updateBackLink = true) where T : IScreen
    {
        foreach (var item in _prefabToInstance.Keys)
        {
            var t = item.GetComponent<T>();
            if (t)
            {
                return SelectScreenByLink(t, updateBackLink);
            }
        }
        Debug.LogError("Can't find screen for " + typeof(T).ToString());
        return null;
    }

    /// <summary>
    /// Unlike SelectScreen&lt;T&gt;, this searches the live instances, and returns null when none
    /// has the component.
    /// </summary>
    public T GetScreen<T>() where T : Component
    {
        foreach (var item in _prefabToInstance.Values)
        {
            var t = item.GetComponent<T>();
            if (t) return t;
        }
        return null;
    }

    /// <summary>
    /// Follows the current screen's back link without recording a new one. The current prefab must
    /// have an entry, and it may have none after ResetBackLinks.
    /// </summary>
    public void PopScreen()
    {
        SingletonMonoBehaviour<ScreenController>.instance.SelectScreenByLink(_backLinks[_currentScreenPrefab], false);
    }

    /// <summary>
    /// Order matters: screens are instantiated first, then widgets are built and hidden. Only after
    /// that is the initial screen selected, because selection toggles those widgets.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        foreach (var item in _screens)
        {
            InstantiateScreen(item);
        }
        _widgets = Instantiate(_widgetsPrefab);
        _widgets.transform.parent = transform;
        // The camera inside the widget prefab is switched off, so the widgets draw through another
        // camera.
        if (_widgets.GetComponentInChildren<Camera>())
            _widgets.GetComponentInChildren<Camera>().enabled = false;

        _widgetDonut = ExtractWidget<WidgetDonut>(_widgets);
        _widgetScore = ExtractWidget<WidgetScore>(_widgets);
        _widgetBackButton = ExtractWidget<WidgetBackButton>(_widgets);
        _widgetQuest = ExtractWidget<WidgetQuest>(_widgets);
        _widgetPause = ExtractWidget<WidgetPause>(_widgets);
        _widgetDistance = ExtractWidget<WidgetDistance>(_widgets);
        // Quest is the one widget turned back on here; the others are shown only by each screen's
        // flags.
        _widgetQuest.gameObject.SetActive(true);

        SelectScreenByLink(_initialScreenPrefab);
        _isInited = true;

    }

    /// <summary>
    /// Also appended to _screens, so the screen is recreated after Restart rebuilds everything.
    /// </summary>
    public IScreen AddScreen(IScreen prefab)
    {
        _screens.Add(prefab);
        return InstantiateScreen(prefab);
    }

    /// <summary>
    /// Each instance starts inactive and is parented to the controller. The same prefab, or another
    /// with the same name, cannot be added twice.
    /// </summary>
    IScreen InstantiateScreen(IScreen prefab)
    {
        var instance = Instantiate(prefab);
        instance.gameObject.SetActive(false);
        instance.transform.parent = transform;
        _prefabToInstance.Add(prefab, instance);
        _nameToPrefab.Add(prefab.name, prefab);
        return instance;
    }

    /// <summary>
    /// Destroys all instances and the widgets but keeps _screens, _backLinks and the current
    /// prefab, so everything can be rebuilt from prefabs on the next enable.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        foreach (var item in _prefabToInstance.Values)
        {
            Destroy(item.gameObject);
        }
        _prefabToInstance.Clear();
        _nameToPrefab.Clear();
        Destroy(_widgets.gameObject);
    }

    /// <summary>
    /// Returns the first matching widget under root, hidden, or null if there is none.
    /// </summary>
    static T ExtractWidget<T>(GameObject root) where T : MonoBehaviour
    {
        var widget = root.GetComponentInChildren<T>();
        if (widget != null)
        {
            widget.gameObject.SetActive(false);
        }
        return widget;
    }

    public void EnableBackButtonInput(bool state)
    {
        if (_widgetBackButton)
        {
            _widgetBackButton.enableInput = state;
        }
    }

    public void HideBackButton()
    {
        if (_widgetBackButton)
        {
            _widgetBackButton.gameObject.SetActive(false);
        }
    }

    public void ShowBackButon()
    {
        if (_widgetBackButton)
        {
            _widgetBackButton.gameObject.SetActive(true);
        }
    }

    public void ResetBackLinks()
    {
        _backLinks.Clear();
    }

    /// <summary>
    /// Disabling and re-enabling rebuilds every instance and widget. Clearing the current prefab in
    /// between keeps the initial selection in OnEnable from skipping itself or looking up the old
    /// prefab in the emptied map. The last step returns to the remembered screen by name without
    /// adding a back link.
    /// </summary>
    public void Restart()
    {
        var screenName = _currentScreenPrefab.name;
        enabled = false;
        _currentScreenPrefab = null;
        enabled = true;
        SelectScreen(screenName, false);
    }

    public void SkipAnimations()
    {
        SkipAnimations(currentScreen);
    }

    /// <summary>
    /// The screen may be null. Only active widget animators are included, because
    /// GetComponentsInChildren skips inactive children by default.
    /// </summary>
    public void SkipAnimations(IScreen screen)
    {
        var animators = new List<Animator>();
        if (screen)
        {
            animators.AddRange(screen.screenAnimators);
        }
        animators.AddRange(_widgets.GetComponentsInChildren<Animator>());
        foreach (var item in animators)
        {
            SkipAnimation(item);
        }

    }
    /// <summary>
    /// Switching to manual time and advancing by float.MaxValue pushes the animator straight to the
    /// end of its current animation.
    /// </summary>
    public static void SkipAnimation(Animator animator)
    {
        var mode = animator.GetTimeUpdateMode();
        animator.SetTimeUpdateMode(UnityEngine.Experimental.Director.DirectorUpdateMode.Manual);
        animator.Update(float.MaxValue);
        // return time updating to previous state:
        animator.SetTimeUpdateMode(mode);            
    }

    /// <summary>
    /// Raised with the newly shown instance after each actual screen change; reselecting the
    /// current screen does not raise it.
    /// </summary>
    public event System.Action<IScreen> onScreenSelect;
}
