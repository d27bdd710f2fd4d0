// Replacement for TouchScript's gestures namespace (not TouchScript's code): only what the project needs to compile.
namespace TouchScript.Gestures
{
    /// <summary>Only there so that the project's `using TouchScript.Gestures;` compiles; nothing uses it.</summary>
    public class TapGesture { }
}
