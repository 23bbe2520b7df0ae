// Stand-in for UnityEngine.YieldInstruction, Coroutine and WaitForSeconds (Unity 4): what a coroutine yields; Engine resumes it after a frame (null), after scaled seconds (WaitForSeconds), when a nested coroutine ends (Coroutine, or a yielded IEnumerator), or when a WWW is done.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal bool Done;
        internal bool Stopped;
        internal object Waiting;
        internal int ResumeFrame;
        internal double ResumeTime;
        internal readonly List<Coroutine> Waiters = new List<Coroutine>();

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }
}
