using UnityEngine;

public static class GameObjectUtils
{
    /// <summary>
    /// Puts the object and everything under it on the layer, so the camera for that layer draws it.
    /// </summary>
    public static void SetLayerRecursively(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform)
        {
            SetLayerRecursively(child.gameObject, layer);
        }
    }
}
