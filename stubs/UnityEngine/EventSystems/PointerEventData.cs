// Stand-in for the Unity engine's UI pointer events (no Unity here): the click handler interface and its event data, filled by the caller.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public enum InputButton { Left, Right, Middle }
        public Vector2 position, pressPosition, delta;
        public InputButton button;
        public int clickCount = 1;
    }
}
