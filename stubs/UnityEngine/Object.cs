// Part of the stand-in for the Unity engine: objects, game objects, components and copying them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Base of everything the engine owns; a destroyed object equals null.</summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; } = "";

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        /// <summary>Copies the object; a game object (or a component's) is copied with its children and components.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is Component || original is GameObject)
            {
                GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
                Dictionary<Object, Object> map = new Dictionary<Object, Object>();
                GameObject copy = Clone(src, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component from)
                    {
                        CopyFields(from, pair.Value, map);
                    }
                }
                copy.name = src.name + "(Clone)";
                copy.transform.Attach(parent);
                Engine.Sync(copy.transform);
                return (T)map[original];
            }
            // Other objects get a shallow MemberwiseClone, so their arrays, lists and class-typed
            // fields stay shared with the original. Unity instead copies their serialized data.
            T clone = (T)((Object)original).MemberwiseClone();
            clone.name = original.name + "(Clone)";
            return clone;
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, (Transform)null);

        static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, null) { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf };
            map[src] = go;
            foreach (Component c in src.components)
            {
                map[c] = go.Add(c.GetType(), false);
            }
            foreach (Transform child in src.transform.children)
            {
                Clone(child.gameObject, map).transform.Attach(go.transform);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields declared in types outside this assembly are never copied
                    // here, even if they are marked [SerializeField]. Unity copies those fields.
                    bool serialized = f.IsPublic || t.Assembly == typeof(Object).Assembly;
                    if (serialized && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serializable(f.FieldType))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        /// <summary>Whether Unity's serializer keeps a field of this type (and so Instantiate copies it).</summary>
        static bool Serializable(Type t)
        {
            // Any value type passes this check. Unity keeps a custom struct only when it is marked
            // [Serializable].
            t = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : t;
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                // A null field of a [Serializable] class stays null in the copy. Unity's
                // serializer gives such a field a new instance.
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object m) ? m : o;
                case string _:
                case ValueType _:
                    return v;
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        array.SetValue(CopyValue(a.GetValue(i), map), i);
                    }
                    return array;
                case IList list:
                    IList copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list)
                    {
                        copy.Add(CopyValue(item, map));
                    }
                    return copy;
                default:
                    // The copy is made without running any constructor, so fields that are not
                    // copied keep default values rather than their initializers. Unity's
                    // deserializer constructs the object.
                    object data = RuntimeHelpers.GetUninitializedObject(v.GetType());
                    CopyFields(v, data, map);
                    return data;
            }
        }

        /// <summary>Destroys the object at the end of the frame (or t seconds later).</summary>
        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);

        /// <summary>Keeps the object's root through scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Here the root of the target's hierarchy is kept even when the target is a child.
            // Unity keeps only root objects and logs a warning for others.
            go.transform.root.gameObject.kept = true;
        }

        /// <summary>The first live component of type T on an active object.</summary>
        public static T FindObjectOfType<T>() where T : Object => Engine.components.OfType<T>().FirstOrDefault(c => (c as Component).gameObject.activeInHierarchy);
    }

    /// <summary>An object of a scene: a transform, components, children, an active flag.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset, kept;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, Type.EmptyTypes)
        {
        }

        /// <summary>A new active object in the scene, with the given components.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            if (components == null)
            {
                return;
            }
            Add(typeof(Transform), false);
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null ? !isAsset : transform.parent.gameObject.activeInHierarchy);

        /// <summary>Activates or deactivates the object: Awake/OnEnable or OnDisable run below it as Unity runs them.</summary>
        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                activeSelf = value;
                Engine.Sync(transform);
            }
        }

        internal Component Add(Type t, bool sync)
        {
            Component c;
            if (typeof(Transform).IsAssignableFrom(t))
            {
                if (transform != null && (transform.GetType() == t || t == typeof(Transform)))
                {
                    return transform;
                }
                Transform tr = (Transform)Activator.CreateInstance(t, true);
                tr.gameObject = this;
                transform?.MoveTo(tr);
                if (transform == null)
                {
                    components.Insert(0, tr);
                }
                else
                {
                    components[0] = tr;
                    Engine.components.Remove(transform);
                }
                transform = tr;
                c = tr;
            }
            else
            {
                if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(t))
                {
                    Add(typeof(RectTransform), false);
                }
                c = (Component)Activator.CreateInstance(t, true);
                c.gameObject = this;
                components.Add(c);
            }
            if (!isAsset)
            {
                Engine.components.Add(c);
            }
            if (sync && c is MonoBehaviour b)
            {
                b.Sync();
            }
            return c;
        }

        public Component AddComponent(Type componentType) => Add(componentType, true);
        public T AddComponent<T>() where T : Component => (T)Add(typeof(T), true);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>This object and all those below it.</summary>
        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
    }

    /// <summary>A part of a game object.</summary>
    public class Component : Object
    {
        [field: NonSerialized]
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        /// <summary>
        /// Only the getter is overridden. Setting a component's name stores it on the base
        /// property, and the game object keeps its old name. In Unity, setting it renames the game
        /// object.
        /// </summary>
        public override string name
        {
            get => gameObject.name;
        }

        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>A component that can be switched on and off.</summary>
    public class Behaviour : Component
    {
        bool enabledField = true;

        public bool enabled
        {
            get => enabledField;
            set
            {
                enabledField = value;
                (this as MonoBehaviour)?.Sync();
            }
        }

        public bool isActiveAndEnabled => enabledField && gameObject.activeInHierarchy;
    }

    /// <summary>Base of scripts: the engine calls their Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy, and runs their coroutines.</summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, notified, started;

        /// <summary>Runs Awake, OnEnable or OnDisable as the object's state now asks.</summary>
        internal void Sync()
        {
            if (destroyed || gameObject.isAsset)
            {
                return;
            }
            if (!awoken && gameObject.activeInHierarchy)
            {
                awoken = true;
                Engine.Call(this, "Awake");
            }
            bool on = awoken && !destroyed && isActiveAndEnabled;
            if (on != notified)
            {
                notified = on;
                Engine.Call(this, on ? "OnEnable" : "OnDisable");
            }
            if (!gameObject.activeInHierarchy)
            {
                StopAllCoroutines();
            }
        }

        /// <summary>Starts a coroutine; it runs at once up to its first yield.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        /// <summary>Starts the coroutine method of that name (StopCoroutine(name) stops it).</summary>
        public void StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.Method(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return;
            }
            Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName) => Engine.StopCoroutines(c => c.owner == this && c.method == methodName);
        public void StopAllCoroutines() => Engine.StopCoroutines(c => c.owner == this);
    }

    /// <summary>A running coroutine.</summary>
    internal sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string method;
        internal IEnumerator routine;
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    /// <summary>Waits the given seconds of scaled time.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Waits until the predicate is true.</summary>
    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    /// <summary>Hides a field in the editor; it is still serialized.</summary>
    public sealed class HideInInspector : Attribute
    {
    }
}
