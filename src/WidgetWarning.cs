using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the warning of a coming road event for a while.
/// </summary>
public class WidgetWarning : SingletonMonoBehaviour<WidgetWarning>
{
    /// <summary>
    /// One object per WidgetWarningType, in the enum's order.
    /// </summary>
    [SerializeField]
    private GameObject[] _warnings = new GameObject[0];

    [SerializeField]
    private float _showSeconds = 2;

    public static void Show(WidgetWarningType type)
    {
        instance.StopAllCoroutines();
        instance.StartCoroutine(instance.ShowAsync(type));
    }

    private IEnumerator ShowAsync(WidgetWarningType type)
    {
        for (int i = 0; i < _warnings.Length; i++)
        {
            _warnings[i].SetActive(i == (int)type);
        }
        yield return new WaitForSeconds(_showSeconds);
        _warnings[(int)type].SetActive(false);
    }
}
