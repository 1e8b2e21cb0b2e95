// Stand-in for Unity UI's InputField: the typed text.
namespace UnityEngine.UI
{
    public class InputField : Behaviour
    {
        public string text = "";
    }
}
