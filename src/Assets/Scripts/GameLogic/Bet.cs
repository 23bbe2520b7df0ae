/*
 * Wraps the GameManager's bet-level calls as properties and raises LevelChanged after each step up
 * or down.
 */
using System;
using GameLogic;

public class Bet
{
    #region Fields

    private readonly GameManager manager;

    #endregion

    #region

    public Bet(GameManager manager)
    {
        this.manager = manager;
    }

    #endregion

    #region Events

    public event Action LevelChanged;

    #endregion

    #region Properties

    public int MaxBet
    {
        get { return manager.get_MaxBetlevelOfLevel(); }
    }

    public int BetLevel
    {
        get { return manager.getBetLevel(); }
    }

    public int CrystalPrice
    {
        get { return manager.getCurrentCrystalPriceExp(); }
    }

    public bool IsAllowNextBetLevel
    {
        get { return manager.is_allow_NextBetLevel(); }
    }

    public bool IsAllowPrevBetLevel
    {
        get { return manager.is_allow_PrevBetLevel(); }
    }

    public int Value
    {
        get { return manager.getBetValue(); }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Raises LevelChanged even if the manager could not move the level, so callers can check
    /// IsAllowNextBetLevel first; returns the manager's result.
    /// </summary>
    public int SetNextLevel()
    {
        var value = manager.setNextBetLevel();

        OnLevelChanged();

        return value;
    }

    public int SetPrevLevel()
    {
        var value = manager.setPrevBetLevel();

        OnLevelChanged();

        return value;
    }

    private void OnLevelChanged()
    {
        // Copying the event to a local keeps an unsubscribe between the null check and the call
        // from invoking null.
        var handler = LevelChanged;
        if (handler != null) handler();
    }

    #endregion
}
