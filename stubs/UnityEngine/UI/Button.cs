// Stand-in for Unity UI's Button: onClick, interactable, and `image` (the Image on the same object).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick = new();
        public bool interactable = true;
        public Image image => GetComponent<Image>();
    }
}
