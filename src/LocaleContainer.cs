using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The current language and its strings, loaded from Resources/Locale: key, English, Russian per
/// line, tab separated.
/// </summary>
public class LocaleContainer : MonoBehaviour
{
    public enum Lang
    {
        English,
        Russian
    }

    public static LocaleContainer Instance { get; private set; }

    public Lang Current { get; private set; }

    private readonly Dictionary<string, string[]> _strings = new Dictionary<string, string[]>();

    private void Awake()
    {
        Instance = this;
        foreach (var line in Resources.Load<TextAsset>("Locale").text.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            var texts = line.Split('\t');
            _strings[texts[0]] = texts;
        }
    }

    public void SelectLang(Lang lang)
    {
        Current = lang;
    }

    /// <summary>
    /// A key's text in the current language; any other text is returned as it is.
    /// </summary>
    public static string Process(string text)
    {
        string[] texts;
        return Instance._strings.TryGetValue(text, out texts) ? texts[1 + (int)Instance.Current] : text;
    }
}
