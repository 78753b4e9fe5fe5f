/*
 * Pools effect objects by name. GetEffects takes one from the pool or loads and instantiates it.
 * EffectsRecycling places it under a parent and shows it, and AddEffects hides it and returns it
 * to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 特效的缓存池
/// </summary>
public class ResourcesCache
{
    private static readonly ResourcesCache instance = new ResourcesCache();
    private readonly List<GameObject> pool = new List<GameObject>();

    public static ResourcesCache Get()
    {
        return instance;
    }

    /// <summary>
    /// 从池中取出特效id，没有就从Resources/Effects/id创建
    /// </summary>
    public T GetEffects<T>(string id) where T : Object
    {
        // Drops pooled objects destroyed elsewhere, such as with a parent, before searching.
        pool.RemoveAll(e => !e);
        GameObject go = pool.Find(e => e.name == id);
        if (go)
        {
            // A taken effect is out of the pool until AddEffects returns it.
            pool.Remove(go);
        }
        else
        {
            go = Object.Instantiate(Resources.Load<GameObject>("Effects/" + id));
            // Instantiate appends (Clone) to the name, so resetting it lets the name match id on
            // the next lookup.
            go.name = id;
        }
        // The as cast gives null for a T that a GameObject is not, such as a component type.
        return go as T;
    }

    /// <summary>
    /// 把特效放到parent下显示
    /// </summary>
    public void EffectsRecycling(GameObject go, Transform parent)
    {
        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        // Despite its name, this only positions and shows the effect and does not return it to the
        // pool.
        go.SetActive(true);
    }

    /// <summary>
    /// 特效放回池中
    /// </summary>
    public void AddEffects(GameObject go)
    {
        if (go)
        {
            // Destroyed or null objects are ignored. The effect keeps its parent, so destroying
            // that parent also removes it.
            go.SetActive(false);
            pool.Add(go);
        }
    }
}
