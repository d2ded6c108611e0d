/*
 * Passes the event system's deselect callback on to a UnityEvent, so listeners can be attached to
 * any object without subclassing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class DeselectEvent : MonoBehaviour, IDeselectHandler
{
    public UnityEvent<BaseEventData> onDeselect = new UnityEvent<BaseEventData>();

    public void OnDeselect(BaseEventData eventData)
    {
        onDeselect.Invoke(eventData);
    }
}
