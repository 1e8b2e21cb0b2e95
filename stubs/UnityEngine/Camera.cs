// Stand-in for the Unity engine's Camera (no rendering): Camera.main is the active enabled camera tagged "MainCamera".
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => EngineHost.comps.OfType<Camera>().FirstOrDefault(c => c.en && c.gameObject.Running && c.tag == "MainCamera");
    }
}
