using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What a scene's editor wiring would give a script: every serialized field still empty gets a
/// blank placeholder of its type, named after the field — a GameObject (inactive, as hidden parts of
/// a scene start) or a child object carrying the component. Arrays and lists stay empty. Art is
/// blank: materials, textures and sounds are not made.
/// </summary>
public static class Wiring
{
    /// <summary>A root object of the scene with one script, its fields filled.</summary>
    public static T Root<T>(string name) where T : Component
    {
        return Add<T>(new GameObject(name));
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        T c = go.GetComponent<T>() ?? go.AddComponent<T>();
        Fill(c);
        return c;
    }

    /// <summary>A prefab (outside every scene, for Instantiate); its children made here are prefabs too.</summary>
    public static GameObject Prefab(string name)
    {
        GameObject go = EnginePlayer.CreatePrefab(name);
        prefabs.Add(go);
        return go;
    }

    static readonly HashSet<GameObject> prefabs = new HashSet<GameObject>();

    static GameObject NewChild(GameObject parent, string name)
    {
        if (prefabs.Contains(parent.transform.root.gameObject)) return EnginePlayer.CreatePrefab(name, parent);
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>A child object carrying a component of the given type.</summary>
    public static Component Child(GameObject parent, string name, Type type)
    {
        GameObject child = NewChild(parent, name);
        return type == typeof(Transform) ? child.transform : child.GetComponent(type) ?? child.AddComponent(type);
    }

    public static GameObject Child(GameObject parent, string name, bool active)
    {
        GameObject child = NewChild(parent, name);
        child.SetActive(active);
        return child;
    }

    public static void Fill(Component c)
    {
        for (Type t = c.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) || f.IsInitOnly) continue;
                if (f.GetValue(c) != null && !(f.GetValue(c) is UnityEngine.Object o && !o)) continue;
                Type ft = f.FieldType;
                if (ft == typeof(GameObject))
                {
                    f.SetValue(c, Child(c.gameObject, f.Name, false));
                }
                else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                {
                    f.SetValue(c, Child(c.gameObject, f.Name, ft));
                }
                else if (ft.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(ft.GetElementType()))
                {
                    f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                }
                else if (typeof(IList).IsAssignableFrom(ft) && ft.IsGenericType && !ft.IsInterface)
                {
                    f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
        }
    }
}
