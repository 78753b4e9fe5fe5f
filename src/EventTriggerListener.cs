/*
 * Lets code attach click and drag callbacks to any UI object in place of inspector-set events.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace SUIFW
{
    /// <summary>
    /// 给任意物体加点击、拖动回调
    /// </summary>
    public class EventTriggerListener : EventTrigger
    {
        public delegate void VoidDelegate(GameObject go);
        public VoidDelegate onClick;
        public VoidDelegate onDrag;

        /// <summary>
        /// 物体上的监听器，没有就加一个
        /// </summary>
        public static EventTriggerListener Get(GameObject go)
        {
            // Reuses an existing listener, so repeated Get calls share one component and its
            // delegates. Assigning onClick replaces earlier handlers unless += is used.
            EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
            return listener ? listener : go.AddComponent<EventTriggerListener>();
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            // Does nothing when no handler is set.
            onClick?.Invoke(gameObject);
        }

        public override void OnDrag(PointerEventData eventData)
        {
            // Fires on every drag event, not once per drag.
            onDrag?.Invoke(gameObject);
        }
    }
}
