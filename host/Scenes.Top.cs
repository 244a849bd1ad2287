using UnityEngine;

public static partial class Scenes
{
    /// <summary>The title screen: ToppageController and the dialogs.</summary>
    static partial void Top()
    {
        new GameObject("ToppageController").AddComponent<ToppageController>();
        GUIManager();
    }
}
