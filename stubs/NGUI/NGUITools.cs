// Stand-in for NGUI's NGUITools: AddChild and FindCameraForLayer.
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab, string name)
    {
        GameObject go = AddChild(parent, prefab);
        go.name = name;
        return go;
    }

    /// <summary>The first camera on that layer: a UI camera sits on the layer it draws.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        foreach (Camera cam in Object.FindObjectsOfType<Camera>())
        {
            if (cam.gameObject.layer == layer) return cam;
        }
        return null;
    }
}
