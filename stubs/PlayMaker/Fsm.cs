// Stand-in for PlayMaker (HutongGames.PlayMaker): the state machine that runs states made of FsmStateActions, its events and transitions, and PlayMakerFSM, the behaviour that runs one in the frame loop.
//
// Building a machine from code (the host's part, done in the editor with PlayMaker):
//   var fsm = gameObject.AddComponent<PlayMakerFSM>().Fsm;       // or new Fsm(), then fsm.Start() and fsm.Update() each frame
//   fsm.AddState("Spin", new ShowSpinningAnimation { noCoins = FsmEvent.GetFsmEvent("noCoins") });
//   fsm.AddTransition("Spin", "noCoins", "Idle");
//   fsm.AddTransition("Spin", FsmEvent.Finished.Name, "IfNeedToBlockButton");   // "FINISHED"
//   fsm.StartState = "Initialize";                                // default: the first state added
// Add both states before a transition between them. Share a variable between actions by giving them the same
// FsmInt/FsmBool/FsmGameObject instance.
// Running: Start() calls Awake of every action, then enters the start state. Entering a state resets its actions'
// Finished and calls OnEnter of each in order; Update() calls OnUpdate of each unfinished action; an action's
// Finish() marks it finished; Fsm.Event(e) leaves the state (OnExit of all its actions) for the target of the
// state's transition named e (ignored when it has none). An event sent from an action's callback is taken when
// that callback returns (the remaining actions of the state are not entered/updated); when every action of the
// state has finished and no event is pending, FINISHED is sent.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmEvent
    {
        private static readonly Dictionary<string, FsmEvent> events = new Dictionary<string, FsmEvent>();

        private FsmEvent(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>The event sent when all actions of a state have finished.</summary>
        public static FsmEvent Finished
        {
            get { return GetFsmEvent("FINISHED"); }
        }

        /// <summary>The event of this name (made on first use).</summary>
        public static FsmEvent GetFsmEvent(string eventName)
        {
            FsmEvent fsmEvent;
            if (!events.TryGetValue(eventName, out fsmEvent))
            {
                fsmEvent = new FsmEvent(eventName);
                events[eventName] = fsmEvent;
            }
            return fsmEvent;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    internal class FsmState
    {
        internal readonly Dictionary<string, FsmState> transitions = new Dictionary<string, FsmState>();

        internal FsmState(string name, FsmStateAction[] actions)
        {
            Name = name;
            Actions = actions;
        }

        public string Name { get; private set; }

        public FsmStateAction[] Actions { get; private set; }
    }

    public class Fsm
    {
        private const int MaxTransitionsAtOnce = 1000;

        private readonly Dictionary<string, FsmState> states = new Dictionary<string, FsmState>();
        private readonly List<string> stateOrder = new List<string>();
        private FsmEvent pendingEvent;
        private int busy;
        private bool started;

        public string StartState { get; set; }

        internal FsmState ActiveState { get; private set; }

        /// <summary>The state the machine is in (null before Start).</summary>
        public string ActiveStateName
        {
            get { return ActiveState != null ? ActiveState.Name : null; }
        }

        public void AddState(string name, params FsmStateAction[] actions)
        {
            var state = new FsmState(name, actions ?? new FsmStateAction[0]);
            if (!states.ContainsKey(name))
            {
                stateOrder.Add(name);
            }
            states[name] = state;
            foreach (var action in state.Actions)
            {
                action.Fsm = this;
                if (started)
                {
                    action.Awake();
                }
            }
        }

        public void AddTransition(string fromState, string eventName, string toState)
        {
            states[fromState].transitions[eventName] = states[toState];
        }

        public void Start()
        {
            if (started)
            {
                return;
            }
            started = true;
            foreach (var name in stateOrder)
            {
                foreach (var action in states[name].Actions)
                {
                    action.Awake();
                }
            }
            var start = StartState ?? (stateOrder.Count > 0 ? stateOrder[0] : null);
            if (start != null)
            {
                Enter(states[start]);
                Settle();
            }
        }

        /// <summary>OnUpdate of the active state's unfinished actions, then the events they sent.</summary>
        public void Update()
        {
            var state = ActiveState;
            if (state == null)
            {
                return;
            }
            busy++;
            try
            {
                foreach (var action in state.Actions)
                {
                    if (action.Finished)
                    {
                        continue;
                    }
                    action.OnUpdate();
                    if (pendingEvent != null || ActiveState != state)
                    {
                        break;
                    }
                }
            }
            finally
            {
                busy--;
            }
            Settle();
        }

        /// <summary>Leaves the active state through its transition named by the event.</summary>
        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent == null)
            {
                return;
            }
            pendingEvent = fsmEvent;
            if (busy == 0)
            {
                Settle();
            }
        }

        internal void ActionFinished()
        {
            if (busy == 0)
            {
                Settle();
            }
        }

        private void Settle()
        {
            if (busy > 0)
            {
                return;
            }
            for (var count = 0; ActiveState != null; count++)
            {
                if (count >= MaxTransitionsAtOnce)
                {
                    Debug.LogError("Fsm: more than " + MaxTransitionsAtOnce + " transitions at once; stopped in state " + ActiveState.Name);
                    return;
                }
                FsmEvent fsmEvent;
                if (pendingEvent != null)
                {
                    fsmEvent = pendingEvent;
                    pendingEvent = null;
                }
                else if (AllFinished(ActiveState) && ActiveState.transitions.ContainsKey(FsmEvent.Finished.Name))
                {
                    fsmEvent = FsmEvent.Finished;
                }
                else
                {
                    return;
                }
                FsmState target;
                if (!ActiveState.transitions.TryGetValue(fsmEvent.Name, out target))
                {
                    continue;
                }
                Exit(ActiveState);
                Enter(target);
            }
        }

        private static bool AllFinished(FsmState state)
        {
            foreach (var action in state.Actions)
            {
                if (!action.Finished)
                {
                    return false;
                }
            }
            return true;
        }

        private void Exit(FsmState state)
        {
            busy++;
            try
            {
                foreach (var action in state.Actions)
                {
                    action.OnExit();
                }
            }
            finally
            {
                busy--;
            }
            pendingEvent = null;
        }

        private void Enter(FsmState state)
        {
            ActiveState = state;
            foreach (var action in state.Actions)
            {
                action.Finished = false;
            }
            busy++;
            try
            {
                foreach (var action in state.Actions)
                {
                    action.OnEnter();
                    if (pendingEvent != null || ActiveState != state)
                    {
                        break;
                    }
                }
            }
            finally
            {
                busy--;
            }
        }
    }

    public abstract class FsmStateAction
    {
        public Fsm Fsm { get; internal set; }

        public bool Finished { get; internal set; }

        public virtual void Awake()
        {
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnExit()
        {
        }

        /// <summary>Marks the action finished: it gets no more OnUpdate; when all of the state's are, FINISHED is sent.</summary>
        public void Finish()
        {
            Finished = true;
            if (Fsm != null && Fsm.ActiveState != null && System.Array.IndexOf(Fsm.ActiveState.Actions, this) >= 0)
            {
                Fsm.ActionFinished();
            }
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : System.Attribute
    {
        public ActionCategoryAttribute(string category)
        {
        }
    }
}
