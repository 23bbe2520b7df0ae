/*
 * Starts all its actions at once and moves on when every one has finished. Each action's
 * NextActions is replaced by a FunctionalityAction calling ActionFinished, which counts down
 * running; the call that brings it to zero invokes this action's next actions. With three actions,
 * running goes 3, 2, 1, 0 and the next actions run once.
 */
namespace Dranera.Unity.Actions
{
    public class ParallelMultyAction : ExecutingAction, ITerminated
    {
        #region Fields

        private readonly ExecutingAction[] actions;
        private int running;

        #endregion

        #region Constructors

        public ParallelMultyAction(params ExecutingAction[] actions)
        {
            this.actions = actions;
            foreach (var action in actions)
            {
                action.NextActions = new ExecutingAction[] { new FunctionalityAction(ActionFinished) };
            }
        }

        #endregion

        #region Methods

        public override void Execute()
        {
            // Set before any action starts, so actions that finish inside their own Execute are
            // counted correctly.
            running = actions.Length;
            if (running == 0)
            {
                InvokeNextActions();
                return;
            }
            foreach (var action in actions)
            {
                action.Execute();
            }
        }

        private void ActionFinished()
        {
            running--;
            if (running == 0) InvokeNextActions();
        }

        public void Terminate()
        {
            // Links are cut, so ActionFinished is not called for the terminated actions.
            TerminateAll(actions);
        }

        #endregion
    }
}
