// Stand-in for UnityEngine.EventSystems (Unity is not on this machine): the EventSystem (static current,
// set when it is enabled), pointer event data and the handler interfaces Host's Click/BeginDrag call.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        internal override void OnEngineEnable() { current = this; }

        internal override void OnEngineDisable()
        {
            if (current == this) current = null;
        }

        // Whether the pointer (a finger id, or -1 for the mouse) is over a UI object, as the host's input
        // says (true while a Host.Click is in progress).
        public bool IsPointerOverGameObject(int pointerId)
        {
            return Host.PointerOverUI != null;
        }
    }
}
