// Stand-in for the Unity engine's CanvasGroup (no rendering): keeps the group's alpha.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}
