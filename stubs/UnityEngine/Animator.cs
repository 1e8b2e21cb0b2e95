// Stand-in for the Unity engine's Animator (nothing animates): records the last trigger set.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public string lastTrigger;
        public void SetTrigger(string name) => lastTrigger = name;
    }
}
