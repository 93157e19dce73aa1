// Stand-in for Unity's UnityEngine.EventSystems: the EventSystem component (current = the first one awakened and
// still alive, null when there is none) and the select/deselect handler interfaces. The stand-in does no UI
// raycasting, so the pointer is never reported over a UI object.
namespace UnityEngine.EventSystems
{
    public interface ISelectHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData { }

    public class EventSystem : MonoBehaviour
    {
        private static EventSystem s_Current;
        public static EventSystem current { get { return s_Current != null ? s_Current : null; } }

        void Awake() { if (s_Current == null) s_Current = this; }

        public bool IsPointerOverGameObject() { return false; }
        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}
