// Stand-in for UnityEngine.EventSystems (Unity is not on this machine): the pointer is over a UI
// object only while the host clicks one (Host.Click), which then calls the target's click handlers.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem last;

        // The most recently enabled live EventSystem.
        public static EventSystem current => last != null && last.isActiveAndEnabled ? last : Object.FindObjectOfType<EventSystem>();

        void OnEnable()
        {
            last = this;
        }

        public bool IsPointerOverGameObject(int pointerId = -1)
        {
            return Input.now.overUI;
        }
    }
}
