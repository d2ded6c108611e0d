/*
 * Passes the event system's select callback on to a UnityEvent that any listener can join.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SelectEvent : MonoBehaviour, ISelectHandler
{
    public UnityEvent<BaseEventData> onSelect = new UnityEvent<BaseEventData>();

    public void OnSelect(BaseEventData eventData)
    {
        onSelect.Invoke(eventData);
    }
}
