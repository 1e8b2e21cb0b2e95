// Stand-in for the Unity engine's RectTransform: every GameObject's transform is one; it only keeps the UI sizes.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Vector2 sizeDelta { get; set; }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var s = sizeDelta;
            if (axis == Axis.Horizontal) s.x = size; else s.y = size;
            sizeDelta = s;
        }
    }
}
