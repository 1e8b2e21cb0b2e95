// Stand-in for the Unity engine's Collider and Collision: no contact detection; the host reports touches (EngineHost.Touch).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        internal Collision(Collider other) { collider = other; }
    }
}
