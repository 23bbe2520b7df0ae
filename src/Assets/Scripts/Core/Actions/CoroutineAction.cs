using System.Collections;
using UnityEngine;

namespace Dranera.Unity.Actions
{
    public class CoroutineAction : ExecutingAction, ITerminated
    {
        #region Fields

        private readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private bool terminated;
        private int run;

        #endregion

        #region Constructors

        public CoroutineAction(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        #endregion

        #region Methods

        public override void Execute()
        {
            terminated = false;
            // Bumping run makes the previous Run loop stop at its next step. The same enumerator
            // resumes from where it was; it is not restarted.
            owner.StartCoroutine(Run(++run));
        }

        private IEnumerator Run(int current)
        {
            while (current == run && !terminated && routine.MoveNext())
            {
                yield return routine.Current;
            }
            // Next actions follow only a run that reached the end, not Terminate or a newer
            // Execute.
            if (current == run && !terminated) InvokeNextActions();
        }

        public void Terminate()
        {
            terminated = true;
        }

        #endregion
    }
}
