// Replacement for TouchScript's gestures namespace (not TouchScript's code): only what the project needs to compile.
using System;

namespace TouchScript.Gestures
{
    /// <summary>A tap gesture; nothing in the project raises it.</summary>
    public class TapGesture : UnityEngine.MonoBehaviour
    {
        public event EventHandler<EventArgs> Tapped;
    }
}
