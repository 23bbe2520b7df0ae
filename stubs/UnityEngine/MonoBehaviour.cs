// Stand-in for UnityEngine.MonoBehaviour (Unity 4): the base of the game's scripts; Awake/OnEnable/Start/Update/OnDisable/OnDestroy/OnLevelWasLoaded are sent by Engine (found by reflection, non-public and base-class methods included), and coroutines run by Engine's frame loop.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool engineAwoken;
        internal bool engineStarted;
        internal bool engineEnableSent;

        /// <summary>Runs the routine now up to its first yield; the rest runs in Engine's frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, c => true);
        }
    }
}
