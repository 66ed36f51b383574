using System;
using UnityEngine;

// A binding of a button or tap area, as the scene's onClick and pointer events held it: the handler it calls on
// a component, and the number it passes (none for a handler without one).
sealed class Tap : Component
{
    public Component target;
    public string handler;
    public int? number;
}

// Small helpers for the scene tables: create an object with its components, bind it to a handler, and set a field as the inspector would.
static class Kit
{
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

    // Binds the object to the handlers of target; a tap on it calls them with number, if given.
    public static GameObject Tap(GameObject go, Component target, int? number, params string[] handlers)
    {
        foreach (var handler in handlers)
        {
            var tap = go.AddComponent<Tap>();
            tap.target = target;
            tap.handler = handler;
            tap.number = number;
        }
        return go;
    }

    // A button (Button and its Image) bound to a handler of target.
    public static GameObject Button(string name, GameObject parent, bool active, Component target, string handler, int? number = null)
    {
        return Tap(Obj(name, parent, active, typeof(UnityEngine.UI.Button), typeof(UnityEngine.UI.Image)), target, number, handler);
    }

    // The whole-screen tap area, bound to the handlers of target (pointer down, then up).
    public static GameObject ScreenTap(Component target, params string[] handlers)
    {
        return Tap(Obj("BtnScreenTap", null, true, typeof(UnityEngine.UI.Image)), target, null, handlers);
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
