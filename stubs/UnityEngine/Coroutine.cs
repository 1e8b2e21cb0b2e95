// Stand-in for the Unity engine's Coroutine and the yield instructions WaitForSeconds (game time) and WaitForEndOfFrame.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;          // what the routine last yielded
        internal double until;         // for WaitForSeconds
        internal int frame;            // frame of the last step
        internal bool inEndOfFrame;    // last step ran in the end-of-frame pass
        internal bool done;
        internal Coroutine waiter;     // parent waiting for this one
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }
}
