// Stand-in for Unity UI Extensions' HorizontalScrollSnap (outside code): pages through its content's children, no scrolling drawn.
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public int _currentPage;
        public UnityEvent<int> OnSelectionPageChangedEvent = new();

        // Pages are the children of the first child (the content); an index outside them is ignored.
        public void GoToScreen(int screenIndex)
        {
            int pages = transform.childCount > 0 ? transform.GetChild(0).childCount : 0;
            if (screenIndex < 0 || screenIndex >= pages) return;
            _currentPage = screenIndex;
            OnSelectionPageChangedEvent.Invoke(screenIndex);
        }
    }
}
