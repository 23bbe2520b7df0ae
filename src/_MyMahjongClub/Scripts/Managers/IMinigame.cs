/*
 * A minigame is started with a stake and bet level, then raises Finish.
 */
using System;

public interface IMinigame
{
    event EventHandler<MiniGameFinishEventArgs> Finish;

    void StartGame(int coins, int betLevel);
}
