// Stand-in for the Unity engine's MonoBehaviour: Start/Update/LateUpdate/OnGUI by name, coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            if (!gameObject.Running || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                c.done = true;
                return c;
            }
            EngineHost.coroutines.Add(c);
            EngineHost.StepCoroutine(c);
            return c;
        }

        public void StopAllCoroutines() => EngineHost.StopCoroutines(this);
    }
}
