/*
 * Provides one shared T per type, found in the scene or created on a persistent object on first
 * access.
 */
using UnityEngine;

/// <summary>
/// 单例组件：Instance是场景里活着的T，没有就新建一个跨场景保留的物体挂上T
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // Unity's overloaded == treats a destroyed T as null, so a destroyed instance is
            // looked up or created again.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                instance = go.AddComponent<T>();
            }
            return instance;
        }
    }
}
