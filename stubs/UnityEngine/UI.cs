// Part of the stand-in for the Unity engine: UI components and events (no layout, no drawing).
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A list of listeners called in order.</summary>
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine
{
    /// <summary>Fades and blocks a UI subtree.</summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    /// <summary>Screen points in UI space.</summary>
    public static class RectTransformUtility
    {
        /// <summary>The screen point less the rectangle's world position (no camera maths).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Base of drawn UI elements.</summary>
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    /// <summary>Calls onClick when clicked while active and interactable.</summary>
    public class Button : UIBehaviour, IPointerClickHandler
    {
        public bool interactable = true;

        public UnityEvent onClick { get; } = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
            {
                onClick.Invoke();
            }
        }
    }

    /// <summary>A value between 0 and 1.</summary>
    public class Slider : UIBehaviour
    {
        float current;

        public float value
        {
            get => current;
            set => current = Mathf.Clamp01(value);
        }
    }

    /// <summary>A scroll view (its content is moved by whoever scrolls it).</summary>
    public class ScrollRect : UIBehaviour
    {
    }

    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
    }

    public class InputField : UIBehaviour
    {
    }
}
