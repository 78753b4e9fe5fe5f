using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Wires the serialized fields of a component as a scene file would: each unset object field
/// gets a new child object of its kind, named after the field.
/// </summary>
public static class Filler
{
    /// <summary>
    /// Fills the unset public (not HideInInspector) object fields of c, only those in names if
    /// any are given, with new children of parent (default: c's own object). Lists start empty;
    /// arrays keep their length and get an object for each empty slot.
    /// </summary>
    public static void Fill(Component c, Transform parent = null, params string[] names)
    {
        parent = parent ? parent : c.transform;
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.IsDefined(typeof(HideInInspector)) || names.Length > 0 && Array.IndexOf(names, f.Name) < 0)
            {
                continue;
            }
            Type t = f.FieldType;
            object value = f.GetValue(c);
            if (t.IsArray && IsObject(t.GetElementType()))
            {
                Array array = (Array)value ?? Array.CreateInstance(t.GetElementType(), 0);
                for (int i = 0; i < array.Length; i++)
                {
                    if (array.GetValue(i) == null)
                    {
                        array.SetValue(Make(t.GetElementType(), f.Name + i, parent), i);
                    }
                }
                f.SetValue(c, array);
            }
            else if (t.IsGenericType && typeof(IList).IsAssignableFrom(t) && IsObject(t.GetGenericArguments()[0]))
            {
                if (value == null)
                {
                    f.SetValue(c, Activator.CreateInstance(t));
                }
            }
            else if (IsObject(t) && value == null)
            {
                f.SetValue(c, Make(t, f.Name, parent));
            }
        }
    }

    static bool IsObject(Type t)
    {
        return typeof(Object).IsAssignableFrom(t);
    }

    /// <summary>
    /// A new object of kind t named name under parent (a sprite is a blank placeholder);
    /// a button gets its image.
    /// </summary>
    public static Object Make(Type t, string name, Transform parent)
    {
        if (t == typeof(Sprite))
        {
            return Resources.Load<Sprite>(name);
        }
        GameObject go = Scenes.Child(name, parent);
        if (t == typeof(GameObject))
        {
            return go;
        }
        if (typeof(Transform).IsAssignableFrom(t))
        {
            return go.GetComponent(t) ?? go.AddComponent(t);
        }
        if (t == typeof(Button))
        {
            go.AddComponent<Image>();
        }
        return go.AddComponent(t);
    }
}
