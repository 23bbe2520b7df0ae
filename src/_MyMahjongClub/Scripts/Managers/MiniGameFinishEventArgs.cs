/*
 * Carries the coin result that a finished minigame reports to its Finish handlers.
 */
using System;

public class MiniGameFinishEventArgs : EventArgs
{
    public MiniGameFinishEventArgs(int coins)
    {
        Coins = coins;
    }

    public int Coins { get; private set; }
}
