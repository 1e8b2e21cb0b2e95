// Stand-in for Unity UI's Text (no rendering): text and colour.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }
}
