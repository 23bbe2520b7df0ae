/*
 * Runs a bonus minigame when the spin produced a bonus line and no minigame exists yet. Otherwise
 * it finishes at once. The finish handler unsubscribes, destroys the game and credits its coins
 * before finishing the state.
 */
using HutongGames.PlayMaker;

[ActionCategory("Multi slot")]
public class CheckMiniGame: GameStateFsmAction
{
    public override void OnEnter()
    {
		base.OnEnter();
		if ((GameLogic.SpinResult.BonusGameLine != null)&&!minigamesManager.MinigameCreated)
		{
			IMinigame game = minigamesManager.CreateGameBox();
			game.Finish += Game_Finish;
			game.StartGame(0, GameLogic.Bet.BetLevel);
		}
		else
		{
			FinishState();
		}
    }

    private void Game_Finish(object sender, MiniGameFinishEventArgs e)
    {
        IMinigame game = (IMinigame) sender;
		game.Finish -= Game_Finish;
		MinigamesManager.Instance.DestroyGame(game);
		coinsController.AddCoins(e.Coins);
        FinishState();
    }
}
