/*
 * Tracks registered views and a stack of main panels. Lookups first drop views whose objects were
 * destroyed: Unity's overloaded null test makes !v true for them. A view is found either by type
 * or by GameObject name. ShowUI reactivates a registered view, or instantiates the prefab
 * Resources/UI/name under the given parent or the stick transform. StickTran should therefore run
 * before ShowUI is called without a parent.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面管理：登记的界面、打开界面、主面板列表
/// </summary>
public class UIManager : MonoSingleton<UIManager>
{
    private readonly List<UIBase> views = new List<UIBase>();
    private readonly List<GameObject> mainPanels = new List<GameObject>();
    private Transform stick;

    /// <summary>
    /// 登记界面（UIBase醒来时调用）；已销毁的界面在查找时去掉
    /// </summary>
    public void Register(UIBase view)
    {
        views.Add(view);
    }

    /// <summary>
    /// 已登记的T界面（激活与否），没有则为null
    /// </summary>
    public T GetUI<T>() where T : UIBase
    {
        views.RemoveAll(v => !v);
        // Returns the first registered view that is a T, active or not.
        return views.Find(v => v is T) as T;
    }

    /// <summary>
    /// 打开名为name的界面：激活已登记的，否则实例化Resources/UI/name
    /// </summary>
    public void ShowUI(string name, Transform parent = null)
    {
        views.RemoveAll(v => !v);
        UIBase view = views.Find(v => v.gameObject.name == name);
        if (view)
        {
            view.gameObject.SetActive(true);
            return;
        }
        GameObject go = Instantiate(Resources.Load<GameObject>("UI/" + name), parent ? parent : stick);
        // Renaming drops the (Clone) suffix Unity adds, so the next ShowUI with the same name
        // matches once the view has registered.
        go.name = name;
    }

    /// <summary>
    /// 没有指定父物体时新界面放在这里
    /// </summary>
    public void StickTran(Transform tran)
    {
        stick = tran;
    }

    public void AddMainPanel(GameObject panel)
    {
        mainPanels.Add(panel);
    }

    /// <summary>
    /// 去掉最后打开的主面板
    /// </summary>
    public void RemoveMainPanel()
    {
        // Does nothing when the stack is empty.
        if (mainPanels.Count > 0)
        {
            mainPanels.RemoveAt(mainPanels.Count - 1);
        }
    }

    public void ClearMainPanels()
    {
        mainPanels.Clear();
    }
}
