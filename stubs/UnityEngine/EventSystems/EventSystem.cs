// Stand-in for Unity UI's EventSystem: only the drag threshold the game sets.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public int pixelDragThreshold = 10;
    }
}
