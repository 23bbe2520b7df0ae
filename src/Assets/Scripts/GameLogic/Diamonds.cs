/*
 * Exposes diamond values and level state from GameManager and GameFeeAsync. Diamond values and
 * level progress are read from the fee tracker, while level numbers, bet limits and bonuses come
 * from the manager. Gains are started as fee operations, and their ids are later passed to
 * FinishOperation.
 */
using System.Collections.Generic;
using GameLogic;

public class Diamonds
{
    #region Fields

    private readonly GameFeeAsync fee;
    private readonly GameManager manager;

    #endregion

    #region

    public Diamonds(GameManager gameManager, GameFeeAsync fee)
    {
        manager = gameManager;
        this.fee = fee;
    }

    #endregion

    #region Properties

    public int CurrentLevel
    {
        // Adds one to the manager's level, so manager level 0 reads as 1.
        get { return manager.getCurrentLevel() + 1; }
    }

    public int DiamondsForSpin
    {
        get { return manager.getCurrentExpSpin(); }
    }

    public bool IsMoveToNextLevel
    {
        get { return manager.is_move_to_next_level(); }
    }

    public float LevelProgress
    {
        get { return fee.getPartLevel(); }
    }

    public int MaxBet
    {
        get { return manager.get_MaxBetlevelOfLevel(); }
    }

    public List<GameBonusRecord> NextLevelBonus
    {
        get { return manager.getBonus(); }
    }

    public int NextLevelValue
    {
        // Diamond total required for the level after the fee tracker's current level.
        get { return manager.exp.getExpOfLevel(fee.getLevel() + 1); }
    }

    public float RateForDiamond
    {
        get { return (float)manager.getCurrentBetLevel2MaxBetLevel(); }
    }

    public float RateForSpin
    {
        get { return (float)manager.getCurrentBetLevel2MaxBetLevel(); }
    }

    public int Value
    {
        get { return fee.getExp(); }
    }

    #endregion

     #region Methods

    public void FinishOperation(int id)
    {
        fee.stop(id);
        // After stopping the operation, logs when the fee tracker's value is higher than the
        // manager's.
        if (fee.getExp() > manager.getExp())
        {
            Logger.LogFormat("Problem manager/fee exp {0}:{1}", "GameLogic", manager.getExp(), fee.getExp());
        }
    }

    public int StartExpFromCards()
    {
        return fee.startExpDiamond();
    }

    public int StartExpFromSpin()
    {
        return fee.startExpSpin();
    }


    public void TakeBonus()
    {
        foreach (var bonusRecord in NextLevelBonus)
        {
            // Only coin bonuses are credited here; other bonus types are left alone.
            if (bonusRecord.type == GameClassBonus.cbCoins)
            {
            Logger.LogFormat("Take Bonus {0}", "GameLogic", bonusRecord.value); 
                fee.stop(fee.startCoins(bonusRecord.value));
            }
        }
    }

    #endregion

}
