using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // Does the inspector's part for a new build (scene, prefab instance, ObjGlobalData): every serialized or
    // public field of the game's components that is still empty gets the object of the build named like the
    // field (objFooBar -> ObjFooBar), else a new child of that name; arrays fill their empty slots the same way
    // (FooBar0, FooBar1 ...), Sprite fields get a blank sprite named after the field.
    static class Filler
    {
        static readonly Assembly game = typeof(MonoBehaviourWithInit).Assembly;
        static readonly HashSet<GameObject> filled = new HashSet<GameObject>();
        static Dictionary<string, GameObject> byName;
        static List<GameObject> build;

        // Engine.OnBuilt calls this for each new root; the first call fills all roots of the build at once.
        public static void Fill(GameObject root)
        {
            if (filled.Contains(root))
            {
                return;
            }
            filled.RemoveWhere(r => r == null);   // destroyed
            build = new List<GameObject>();
            foreach (var r in Engine.Roots.Append(root).Where(r => !filled.Contains(r)).Distinct())
            {
                filled.Add(r);
                Collect(r);
            }
            byName = new Dictionary<string, GameObject>();
            foreach (var go in build)
            {
                byName.TryAdd(go.name, go);
            }
            foreach (var go in build.ToList())
            {
                foreach (var c in go.GetComponents<Component>().Where(c => c.GetType().Assembly == game))
                {
                    FillFields(c);
                }
            }
        }

        static void Collect(GameObject go)
        {
            build.Add(go);
            foreach (Transform child in go.transform)
            {
                Collect(child.gameObject);
            }
        }

        static void FillFields(Component c)
        {
            for (var t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }
                    string name = f.Name.TrimStart('_');
                    name = char.ToUpperInvariant(name[0]) + name.Substring(1);
                    if (f.FieldType.IsArray && Fillable(f.FieldType.GetElementType()))
                    {
                        var array = (Array)f.GetValue(c) ?? Array.CreateInstance(f.FieldType.GetElementType(), 0);
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (array.GetValue(i) == null)
                            {
                                array.SetValue(Find(c, name + i, f.Name + i, f.FieldType.GetElementType()), i);
                            }
                        }
                        f.SetValue(c, array);
                    }
                    else if (Fillable(f.FieldType) && f.GetValue(c) == null)
                    {
                        f.SetValue(c, Find(c, name, f.Name, f.FieldType));
                    }
                }
            }
        }

        static bool Fillable(Type t)
        {
            return t == typeof(GameObject) || t == typeof(Sprite) || typeof(Component).IsAssignableFrom(t);
        }

        static object Find(Component owner, string objName, string fieldName, Type t)
        {
            if (t == typeof(Sprite))
            {
                return new Sprite { name = fieldName };
            }
            if (t.Assembly == game)
            {
                // A project component: the only one of its kind in the build.
                var all = build.SelectMany(o => o.GetComponents<Component>()).Where(t.IsInstanceOfType).ToList();
                return all.Count == 1 ? all[0] : null;
            }
            byName.TryGetValue(objName, out var go);
            if (go == null)
            {
                go = new GameObject(objName);
                go.transform.SetParent(owner.transform, false);
                byName[objName] = go;
                build.Add(go);
            }
            if (t == typeof(GameObject))
            {
                return go;
            }
            var component = go.GetComponent(t) ?? go.AddComponent(t);
            if (component is Selectable && go.GetComponent<Image>() == null)
            {
                go.AddComponent<Image>();   // a UI button's picture, its target graphic
            }
            return component;
        }
    }
}
