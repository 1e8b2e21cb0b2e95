// Stand-in for the Unity engine's Rigidbody: no simulation; the loop moves it by its velocity unless its position is frozen.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1;
        public RigidbodyConstraints constraints { get; set; }

        public void AddForce(Vector3 force) => velocity += force * (Time.deltaTime / mass);
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
}
