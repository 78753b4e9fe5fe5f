// Part of the stand-in for the Unity engine: the UI event system, pointer events and their handlers.
namespace UnityEngine.EventSystems
{
    /// <summary>Base of UI components.</summary>
    public class UIBehaviour : MonoBehaviour
    {
    }

    /// <summary>Keeps the selected UI object; current is the last one enabled.</summary>
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; internal set; }

        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable() => current = this;

        void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        /// <summary>
        /// Only stores the object; Unity also sends deselect and select events to the old and new
        /// ones.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }

    /// <summary>A pointer event: where the pointer is and how far it moved.</summary>
    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    /// <summary>Receives the click and drag events through virtual methods for subclasses to override.</summary>
    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IDragHandler
    {
        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }
    }
}
