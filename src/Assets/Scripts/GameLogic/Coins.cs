/*
 * Bridges coin state between GameManager and the GameFeeAsync tracker. Balance reads come from the
 * fee tracker and are clamped at zero. Changes are recorded as fee operations, and in Add they are
 * also applied to the manager and saved. The doubler game removes the current win when it starts
 * and pays the result back when it finishes.
 */
using GameLogic;

public class Coins
{
    #region Fields

    private readonly GameFeeAsync fee;
    private readonly GameManager manager;

    #endregion

    #region

    public Coins(GameManager gameManager, GameFeeAsync fee)
    {
        manager = gameManager;
        this.fee = fee;
    }

    #endregion

    #region Properties

    public int CurrentWin
    {
        get { return manager.getCurrentWin(); }
    }

    public bool DoubleGamePlayed { get; private set; }

    public int GiftTime
    {
        get { return manager.getGiftTimeSec(); }
    }

    public string GiftTimeString
    {
        get { return manager.getGiftTimeStr(); }
    }

    public bool IsGiftCoins
    {
        get { return manager.isGiftCoins(); }
    }

    public int Value
    {
        get
        {
            var value = fee.getCoins();
            if (value < 0) value = 0;
            return value;
        }
    }

    #endregion

    #region Methods

    public void Add(int coins)
    {
        // Starts a fee operation and stops it at once, so the change is recorded immediately.
        fee.stop(fee.startCoins(coins));
        manager.addCoins(coins);
        manager.save();
    }

    public void FinishDoublerGame(int coins)
    {
        Add(coins);
    }

    public void FinishOperation(int id)
    {
        fee.stop(id);
    }

    public void ProcessTurn()
    {
        DoubleGamePlayed = false;
        fee.stop(fee.startCoinsLoss());
    }

    /// <summary>
    /// The returned id is the one FinishOperation stops later.
    /// </summary>
    public int StartCoinsWin()
    {
        return fee.startCoinsWin();
    }

    public void StartDoublerGame()
    {
        DoubleGamePlayed = true;
        // Calls Add with a negative amount, so a current win of 50 lowers the balance by 50.
        Add(-CurrentWin);
    }

    public int TakeGiftCoins()
    {
        var coins = manager.takeGiftCoins();

        fee.stop(fee.startCoins(coins));

        return coins;
    }
    #endregion
}
