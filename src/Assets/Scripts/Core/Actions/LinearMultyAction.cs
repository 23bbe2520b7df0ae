/*
 * Runs its actions one after another. The constructor links each action to the next; the last is
 * linked to a FunctionalityAction that calls this sequence's own InvokeNextActions. With A, B and
 * C that is A → B → C → the actions after the sequence. The actions' previous NextActions are
 * overwritten.
 */
namespace Dranera.Unity.Actions
{
    public class LinearMultyAction : ExecutingAction, ITerminated
    {
        #region Fields

        private readonly ExecutingAction[] actions;

        #endregion

        #region Constructors

        public LinearMultyAction(params ExecutingAction[] actions)
        {
            this.actions = actions;
            for (int i = 0; i < actions.Length; i++)
            {
                // The method group is bound to this instance and reads NextActions only when it
                // runs, so next actions set after construction are honoured.
                var next = i + 1 < actions.Length ? actions[i + 1] : new FunctionalityAction(InvokeNextActions);
                actions[i].NextActions = new[] { next };
            }
        }

        #endregion

        #region Methods

        public override void Execute()
        {
            if (actions.Length > 0)
            {
                actions[0].Execute();
            }
            else
            {
                // An empty sequence moves on at once.
                InvokeNextActions();
            }
        }

        public void Terminate()
        {
            // Cuts every link first, so the action still running stops the chain there.
            TerminateAll(actions);
        }

        #endregion
    }
}
