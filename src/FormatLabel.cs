using UnityEngine;

/// <summary>
/// Formats a value into its label's scene text, e.g. "Best: {0}".
/// </summary>
public class FormatLabel : MonoBehaviour
{
    private string _format;

    public string text
    {
        set
        {
            var label = GetComponent<UILabel>();
            // Read on first use, since the owner may set a value before this component wakes.
            if (_format == null)
            {
                _format = LocaleContainer.Process(label.text);
            }
            label.text = string.Format(_format, value);
        }
    }
}
