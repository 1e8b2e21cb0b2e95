// Stand-in for the Unity engine's Behaviour: a component that can be enabled; it gets Awake/OnEnable/OnDisable.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool en = true, awoken, on;

        public bool enabled
        {
            get => en;
            set
            {
                if (en == value) return;
                en = value;
                if (EngineHost.defer == 0) EngineHost.Refresh(this);
            }
        }
    }
}
