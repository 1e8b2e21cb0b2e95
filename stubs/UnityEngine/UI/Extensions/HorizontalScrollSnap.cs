// Stand-in for Unity UI Extensions' HorizontalScrollSnap (outside code): pages through its content's children and moves the
// scrollbar it drives, no scrolling drawn.
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public int _currentPage;
        public UnityEvent<int> OnSelectionPageChangedEvent = new();
        public Scrollbar scrollbar;
        bool moving;

        // Pages are the children of the first child (the content).
        int Pages => transform.childCount > 0 ? transform.GetChild(0).childCount : 0;

        // An index outside the pages is ignored.
        public void GoToScreen(int screenIndex)
        {
            if (screenIndex < 0 || screenIndex >= Pages) return;
            _currentPage = screenIndex;
            moving = true;
            OnSelectionPageChangedEvent.Invoke(screenIndex);
        }

        // The content reaches the page on the next frame and moves the scrollbar there: 0 at the first page, 1 at the last.
        void Update()
        {
            if (!moving || scrollbar == null || Pages < 2) return;
            moving = false;
            scrollbar.value = (float)_currentPage / (Pages - 1);
        }
    }
}
