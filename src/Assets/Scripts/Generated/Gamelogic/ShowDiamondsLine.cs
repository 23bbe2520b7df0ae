/*
 * An FSM action that plays all special lines found in the current spin result in parallel and then
 * finishes the state. The lines are gathered only while IsCompleteSpecialAction is false, and
 * CompleteSpecialAction is called right after, so entering again for the same result runs an empty
 * action. When wait is set, or a bonus line is present, the state finishes after the animations.
 * Otherwise it finishes at once while they keep playing.
 */
using HutongGames.PlayMaker;
using Dranera.Unity.Actions;
using System.Collections.Generic;

[ActionCategory("Multi slot")]
public class ShowDiamondsLine : GameStateFsmAction
{
	public FsmBool wait;

	public override void OnEnter() 
	{
		base.OnEnter();

        var waitValue = wait.Value;

        var spinResult = GameLogic.SpinResult;
        var actions = new List<ExecutingAction>();

        if (!spinResult.IsCompleteSpecialAction())
		{
		    if (spinResult.BonusGameLine != null)
		    {
		        // A bonus line forces waiting even when wait is false, so the state cannot finish
		        // before that line has been shown.
		        waitValue = true;
		        actions.Add(winVisualiser.GetShowSpecialLineAction(spinResult.BonusGameLine));
		    }

		    if (spinResult.DiamondsLine != null)
			{
				actions.Add(winVisualiser.GetShowSpecialLineAction(spinResult.DiamondsLine));
			}

			if (spinResult.FreespinLine != null)
				actions.Add(winVisualiser.GetShowSpecialLineAction(spinResult.FreespinLine));

			if (spinResult.AdvertiseLine != null)
				actions.Add(winVisualiser.GetShowSpecialLineAction(spinResult.AdvertiseLine));

			if (spinResult.StarburstLine != null)
				actions.Add(winVisualiser.GetShowSpecialLineAction(spinResult.StarburstLine));

			spinResult.CompleteSpecialAction();
		}

		ExecutingAction mainAction;
		// With no lines to show, the empty action is used, so both branches below still finish the
		// state.
		if (actions.Count > 0)
			mainAction = new ParallelMultyAction(actions.ToArray());
		else
			mainAction = ExecutingAction.Empty;

        if (waitValue)
        {
            // FinishState is chained after the animations, so the FSM moves on only when they
            // complete.
            new LinearMultyAction(mainAction, new FunctionalityAction(FinishState)).Execute();
        }
        else
        {
            mainAction.Execute();
            FinishState();
        }
	}
}
