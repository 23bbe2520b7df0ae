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
            owner.StartCoroutine(Run());
        }

        private IEnumerator Run()
        {
            while (!terminated && routine.MoveNext())
            {
                yield return routine.Current;
            }
            if (!terminated) InvokeNextActions();
        }

        public void Terminate()
        {
            terminated = true;
        }

        #endregion
    }
}
