/*
 * Base of chained actions. An action runs when Execute is called and, when done, calls Execute on
 * each of its NextActions, so chains of actions run one after another. Terminating cuts those
 * links so nothing further is started.
 */
namespace Dranera.Unity.Actions
{
    public abstract class ExecutingAction
    {
        #region Properties

        public static ExecutingAction Empty
        {
            // Each get returns a new action that does nothing but pass on to its own next actions.
            get { return new FunctionalityAction(null); }
        }

        public virtual ExecutingAction[] NextActions { get; set; }

        #endregion

        #region Methods

        public abstract void Execute();

        public void BreakConnections()
        {
            // With no next actions a finished action starts nothing further.
            NextActions = null;
        }

        protected static void TerminateAll(ExecutingAction[] actions)
        {
            // Links are cut before Terminate, so anything the termination completes goes no
            // further.
            foreach (var action in actions)
            {
                action.BreakConnections();
                var terminated = action as ITerminated;
                if (terminated != null) terminated.Terminate();
            }
        }

        protected void InvokeNextActions()
        {
            // Read once, so the loop runs over the array that was set when it started; null means
            // this is the end of the chain.
            var nextActions = NextActions;
            if (nextActions == null) return;

            foreach (var action in nextActions)
            {
                action.Execute();
            }
        }

        #endregion
    }
}
