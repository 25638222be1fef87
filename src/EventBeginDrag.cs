/*
 * Plays the "17_slide" sound each time a drag begins on this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventBeginDrag : MonoBehaviour, IBeginDragHandler
{
    public void OnBeginDrag(PointerEventData data)
    {
        Singleton<CSoundManager>.Instance.PlaySound("17_slide");
    }
}
