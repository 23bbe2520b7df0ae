/*
 * An action that runs a delegate synchronously and then goes straight on to its next actions; a
 * null delegate only passes on.
 */
using System;

namespace Dranera.Unity.Actions
{
    public class FunctionalityAction : ExecutingAction
    {
        #region Fields

        private readonly Action action;

        #endregion

        #region Constructors

        public FunctionalityAction(Action action)
        {
            this.action = action;
        }

        #endregion

        #region Methods

        public override void Execute()
        {
            if (action != null) action();
            InvokeNextActions();
        }

        #endregion
    }
}
