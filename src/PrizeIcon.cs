/*
 * Shows the current prize icon on a UITexture each time the object is enabled, and falls back to
 * the texture the widget had at Awake when no prize icon is set.
 */
using TouchScript.Gestures;
using UnityEngine;

[ExecuteInEditMode]
public class PrizeIcon : MonoBehaviour {
    [SerializeField] private UITexture texture;
    private Texture saveTexture;

    void Awake() {
        if (!texture)
            texture = GetComponent<UITexture>();
        // Remembers the starting texture once, so a later enable with no prize icon can restore it
        // instead of keeping the last prize shown.
        if (texture)
            saveTexture = texture.mainTexture;
    }

    private void OnEnable() {
        if (!texture) return;
        var icon = PlayerPrize.prizeIcon;
        if (icon == null)
            icon = saveTexture;
        texture.mainTexture = icon;
    }
}
