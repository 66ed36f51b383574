using System;
using UnityEngine;

// Small helpers for the scene tables: create an object with its components, and set a field as the inspector would.
static class Kit
{
    // The handlers that the scene's buttons and tap areas call (its UI bindings); `help` lists these.
    public static string[] Taps = new string[0];

    public static GameObject Obj(string name, GameObject parent = null, bool active = true, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        foreach (var type in components)
        {
            go.AddComponent(type);
        }
        go.SetActive(active);
        return go;
    }

    // Sets a field (any visibility) of a component, as the inspector would: scalars, arrays of a given length, references.
    public static void Set(object component, string field, object value)
    {
        var type = component.GetType();
        System.Reflection.FieldInfo info = null;
        for (; info == null && type != null; type = type.BaseType)
        {
            info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        }
        info.SetValue(component, value);
    }
}
