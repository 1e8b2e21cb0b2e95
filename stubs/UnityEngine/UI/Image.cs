// Stand-in for Unity UI's Image (no rendering): sprite and colour.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
