// Stands in for UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, Transform and
// RectTransform: the object tree, components and their activation state; the lifecycle itself runs in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static bool operator ==(Object x, Object y)
        {
            if (x is null || x.destroyed)
            {
                return y is null || y.destroyed;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        // Only called with a root GameObject.
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).keep = true;
        }

        // Finds a component of that runtime type on an object active in the hierarchy.
        public static Object FindObjectOfType(Type type)
        {
            foreach (var c in Engine.components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy)
                {
                    return c;
                }
            }
            return null;
        }

        // Only prefab handles (Engine.Prefab / Resources.Load<GameObject>) can be instantiated.
        public static T Instantiate<T>(T original) where T : Object
        {
            var prefab = original as GameObject;
            GameObject made = null;
            Engine.Build(() =>
            {
                made = prefab.builder();
                made.name = prefab.name + "(Clone)";
            });
            return made as T;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Func<GameObject> builder; // set on prefab handles only
        internal bool keep;     // DontDestroyOnLoad
        internal bool pending;  // created inside a Build that has not finished
        internal bool live;     // the engine has treated it as active in the hierarchy
        internal bool destroyRequested;
        bool active = true;

        public GameObject(string name) : this(name, null)
        {
            Engine.Created(this);
        }

        internal GameObject(string name, Func<GameObject> builder)
        {
            this.name = name;
            this.builder = builder;
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.components.Add(c);
            // On a live object: Awake at once, then its activation.
            if (live)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.awoken = true;
                    Engine.Call(mb, "Awake");
                }
                c.Activated(true);
            }
            return c;
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Engine.Refresh(this);
            }
        }

        // Only objects active in the hierarchy are found.
        public static GameObject Find(string name)
        {
            foreach (var go in Engine.objects)
            {
                if (!go.destroyed && go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        // The object became active (true) or inactive (false) in the hierarchy.
        internal virtual void Activated(bool active)
        {
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(co => co.owner == this);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Timer { owner = this, method = methodName, due = Engine.now + time, frame = Engine.frame });
        }

        internal override void Activated(bool active)
        {
            if (active && !started && !Engine.startQueue.Contains(this))
            {
                Engine.startQueue.Add(this);
            }
            if (!active)
            {
                Engine.coroutines.RemoveAll(co => co.owner == this);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform parent { get; private set; }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        // World position without rotation or scale: the sum of the local positions up the tree.
        public Vector3 position
        {
            get
            {
                var p = parent == null ? new Vector3(0, 0, 0) : parent.position;
                return new Vector3(p.x + localPosition.x, p.y + localPosition.y, p.z + localPosition.z);
            }
            set
            {
                var p = parent == null ? new Vector3(0, 0, 0) : parent.position;
                localPosition = new Vector3(value.x - p.x, value.y - p.y, value.z - p.z);
            }
        }

        // Nothing reads a rotation, so none is kept.
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
        }

        // Keeps the local values (worldPositionStays false is the only form used).
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
            Engine.Refresh(gameObject);
        }

        // A snapshot of the direct children, so destroying or reparenting while looping is safe.
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
