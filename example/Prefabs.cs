using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs the game loads from Resources, registered with the engine; art needs none
/// (the stand-in gives blank placeholders).
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Registers the level-list line, the robot's camera, the arrow models and the views.
    /// </summary>
    public static void Register()
    {
        GameObject item = new GameObject("Item", typeof(RectTransform));
        item.SetActive(false);
        item.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, 1686);
        for (int i = 1; i <= 15; i++)
        {
            Filler.Make(typeof(Button), i.ToString(), item.transform);
        }
        Engine.RegisterPrefab("Prefabs/Item/Item", item);
        Engine.RegisterPrefab("Prefabs/Item/RobotHaveCamera", new GameObject("RobotHaveCamera"));
        foreach (ArrowData arrow in MonoSingleton<GameManager>.Instance.arrowDatas)
        {
            Engine.RegisterPrefab("Prefabs/Arrow/" + arrow.ArrowName, new GameObject(arrow.ArrowName));
        }
        Engine.RegisterPrefab("UI/GoldView", View("GoldView", typeof(UIGoldView), null));
        Engine.RegisterPrefab("UI/DailyView", View("DailyView", typeof(UIDailyView), null));
        Engine.RegisterPrefab("UI/SubscriptionView", View("SubscriptionView", typeof(UISubscriptionView), null));
        Engine.RegisterPrefab("UI/TutorialView", View("TutorialView", typeof(UITutorialView), null));
        foreach (string name in new[] { "SettingView", "ChartView", "MissionView" })
        {
            Engine.RegisterPrefab("UI/" + name, new GameObject(name, typeof(RectTransform)));
        }
    }

    /// <summary>
    /// A view of that type with its fields wired, under parent (none: an inactive root to register);
    /// the tutorial gets its steps Step1..Step8.
    /// </summary>
    public static GameObject View(string name, Type type, Transform parent)
    {
        GameObject go = parent ? Scenes.Child(name, parent) : new GameObject(name, typeof(RectTransform));
        go.SetActive(parent);
        Filler.Fill(go.AddComponent(type));
        for (int i = 1; type == typeof(UITutorialView) && i <= 8; i++)
        {
            Scenes.Child("Step" + i, go.transform).SetActive(false);
        }
        return go;
    }

    /// <summary>
    /// An arrow (inactive, under parent): its Arrow, box, trail and the cameras that follow it.
    /// </summary>
    public static GameObject Arrow(string name, Transform parent)
    {
        GameObject arrow = Scenes.Child(name, parent);
        arrow.SetActive(false);
        arrow.AddComponent<BoxCollider>().size = new Vector3(0.05f, 0.05f, 0.8f);
        arrow.AddComponent<Arrow>();
        Scenes.Child("Trail", arrow.transform);
        Scenes.Child("Camera", arrow.transform, new Vector3(0, 0.06f, -0.6f)).AddComponent<Camera>().gameObject.SetActive(false);
        for (int i = 1; i <= 3; i++)
        {
            Scenes.Child("FollowCamera" + i, arrow.transform, new Vector3(i - 2, 0.5f, -2)).AddComponent<Camera>().gameObject.SetActive(false);
        }
        return arrow;
    }
}
