// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): the members that
// GameController uses. A change on screen is written to the console.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        string shown;

        public string text
        {
            get => shown;
            set { Engine.Log($"{gameObject.name} reads \"{value}\""); shown = value; }
        }
    }

    public class Button : Component
    {
        bool on = true;

        public bool interactable
        {
            get => on;
            set { if (on != value) Engine.Log($"{gameObject.name} {(value ? "interactable" : "not interactable")}"); on = value; }
        }
    }

    public class Image : Component
    {
        Sprite shown;

        public Sprite sprite
        {
            get => shown;
            set { Engine.Log($"{gameObject.name} shows {value?.name}"); shown = value; }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class PointerEventData { }

    public class EventTrigger
    {
        public class TriggerEvent { }
    }
}
