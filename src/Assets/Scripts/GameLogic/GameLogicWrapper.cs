/*
 * Adapts the GameManager slot engine to the Unity client. The constructor builds the manager with
 * a provider that reads configs from Resources and profiles from PlayerPrefs. It then creates Fee,
 * Bet, Coins and Diamonds helpers on that same manager, and Coins and Diamonds also share Fee.
 * Spin is the main call and keeps a fixed order: advertiser preload, fee hook, engine turn, coin
 * processing, copying results into a SpinResult, post-spin bet and advertiser adjustment, then
 * save. Most properties read the manager directly, so they reflect its latest turn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameLogic;
using UnityEngine;

public class GameLogicWrapper
{


    #region Fields
    protected readonly GameManager manager;
    private bool first;
    /// <summary>
    /// Set when a sync preload is requested and cleared once sync data is ready. This way
    /// PreloadAdvertise asks for the preload only once per wait.
    /// </summary>
    private bool preloaded;
    #endregion

    #region Constructors

    public GameLogicWrapper(GameLogicList gameLogic)
    {
        manager = new GameManager(new UnityConfigProfider());
        manager.setGameLogic(gameLogic);
        Fee = new GameFeeAsync(manager);
        Bet = new Bet(manager);
        Coins = new Coins(manager, Fee);
        Diamonds = new Diamonds(manager, Fee);
        CurrentGameLogic = gameLogic;
    }

    #endregion

    #region Properties

    public Bet Bet { get; private set; }

    public Coins Coins { get; private set; }

    public Diamonds Diamonds { get; private set; }

    public GameFeeAsync Fee { get; set; }

    public int[] WheelOfFortune
    {
        get { return manager.exp.wheel_of_fortune; }
    }

    public int FreeSpinsCount
    {
        get { return manager.leftSpin(); }
    }

    public GameState GameMode
    {
        get { return manager.getCurrentState(); }
    }

    public int Turn
    {
        get { return manager.getCurrentTurn(); }
    }

    public bool IsEnteringToFreeSpinMode
    {
        // Compares the current state with the next one, so it holds only on the turn that moves
        // from normal play into free spins. IsExitingFromFreeSpinMode is the reverse case.
        get { return GameMode == GameState.gsNormal && NextGameMode == GameState.gsFreespin; }
    }

    public bool IsExitingFromFreeSpinMode
    {
        get { return NextGameMode == GameState.gsNormal && GameMode == GameState.gsFreespin; }
    }

    public int LastAdvertiserCoins { get; private set; }

    public int Multiplier
    {
        get { return manager.getCurrentMultipier(); }
    }

    public GameState NextGameMode
    {
        get { return manager.getNextState(); }
    }

    public SpinResult SpinResult { get; private set; }

    public int SubTotalWin
    {
        get { return manager.getSubTotalWin(); }
    }

    public GameLogicList CurrentGameLogic { get; private set; }

    #endregion

    public bool IsFreeze(int col, int row) { return manager.is_freeze(col, row); }
    public bool CheckSpinOpportunity()
    {
        // SetBet runs first, so getMaxAllowedBetValue is already called whenever is_DescreaseCoins
        // holds. The result is is_DescreaseCoins negated, checked after that call.
        SetBet();
        
        return !manager.is_DescreaseCoins();
    }

    public SlotColumn[] GetRoller()
    {
        var roller = manager.getRoller();

        var cols = manager.getCol();
        var rows = manager.getRow();

        var slotColumns = new SlotColumn[cols];

        for (int i = 0; i < cols; i++)
        {
            slotColumns[i] = new SlotColumn(rows);
        }

        // The manager's roller is indexed [row][col], and this transposes it into one SlotColumn
        // per column; e.g. roller[1][3] becomes slotColumns[3].Rows[1].
        for (int j = 0; j < rows; j++)
        {
            for (int i = 0; i < cols; i++)
            {
                slotColumns[i].Rows[j] = roller[j][i];
            }
        }

        return slotColumns;
    }

    public SpinResult Spin()
    {
        var spinResult = new SpinResult();

        // Runs before beforeTurn and turn, so any SetNextAdvertiser call happens before this turn
        // is played.
        PreloadAdvertise();

        Fee.beforeTurn();
        manager.turn();

        Coins.ProcessTurn();
        
        spinResult.Columns = GetRoller();
        spinResult.InitializeLines(manager.getListWin());
        // Starburst is the only logic that gets an extra line built from the manager.
        if (CurrentGameLogic == GameLogicList.glStarburst)
        {
            spinResult.InitializeStarburstLine(manager);
        }
        spinResult.TotalWin = GetWins();

        spinResult.NeedToPlayDramaticAnimation = NeedToPlayDramaticAnimation();
        // The raw index is kept even when it is -1, which NeedToPlayDramaticAnimation treats as no
        // dramatic column.
        spinResult.ColumnNumberWithSecondScatter = manager.getDramaticRoll();

        AfterSpinLogicInitialization();
        // Saving comes after AfterSpinLogicInitialization, so the stored profile includes the bet
        // adjustment and advertiser restore.
        manager.save();
        SpinResult = spinResult;
        return spinResult;
    }

    private void AfterSpinLogicInitialization()
    {
        SetBet();

        if (manager.isAdvertiser())
        {
            manager.RestoreFromAdvertiser();
        }
    }

    private GameTotalWinRecord ConvertToWinRecord(GameWinRecord gameWinRecord)
    {
        return new GameTotalWinRecord
        {
            classWin = gameWinRecord.classWin,
            type = gameWinRecord.type,
            value = gameWinRecord.value
        };
    }

    private List<GameTotalWinRecord> GetWins()
    {
        var res = new List<GameTotalWinRecord>();

        // When the total list is empty, the result is empty even if the win list has records.
        if (manager.getTotalWin().Count > 0)
        {
            bool isThere5OfKindEntry = false;
            bool isThereFreeSpinEntry = false;
            bool isThereAdvertiserEntry = false;

            // Adds at most one record each for 5-of-a-kind, free spin and advertise, taken from
            // the first matching win, ahead of all totals. For example, two 5-of-a-kind lines
            // yield a single entry.
            foreach (GameWinRecord record in manager.getListWin())
            {
                if (!isThere5OfKindEntry && record.classWin == GameClassWin.cw5OfKind)
                {
                    res.Add(ConvertToWinRecord(record));

                    isThere5OfKindEntry = true;
                }

                if (!isThereFreeSpinEntry && record.classWin == GameClassWin.cwFreeSpin)
                {
                    res.Add(ConvertToWinRecord(record));

                    isThereFreeSpinEntry = true;
                }

                if (!isThereAdvertiserEntry && record.classWin == GameClassWin.cwAdvertise)
                {
                    res.Add(ConvertToWinRecord(record));

                    isThereAdvertiserEntry = true;
                }
            }

            foreach (GameTotalWinRecord record in manager.getTotalWin())
            {
                res.Add(record);
            }
        }

        return res;
    }

    private bool NeedToPlayDramaticAnimation()
    {
        var dramaticRollIndex = manager.getDramaticRoll();
        // Holds only for a dramatic column before the last one. With 5 columns, indices 0 to 3
        // qualify, while 4 and -1 do not.
        if (dramaticRollIndex != -1 && dramaticRollIndex < manager.getCol()-1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reads configs from Resources under config/ and keeps profiles in PlayerPrefs as Base64
    /// strings.
    /// </summary>
    public class UnityConfigProfider : IIOService
    {
        #region IIOService implementation
        public Stream GetConfigByName(string name)
        {
            var res = Resources.Load<TextAsset>("config/" + name);
            if (res != null)
                return new MemoryStream(res.bytes);

            // A missing asset sends error event E_110 and returns null, which the caller must
            // handle.
            SlibBridge.SendEvent(Constants.Errors.E_110, 110);

            return null;
        }
        public Stream GetConfigByName(string path, string name)
        {
            var res = Resources.Load<TextAsset>("config/" + path + "/" + name);
            if (res != null)
                return new MemoryStream(res.bytes);

            SlibBridge.SendEvent(Constants.Errors.E_110, 110);

            return null;
        }

        public MemoryStream GetProfile(string sessionName)
        {
            // A missing or empty key returns null, meaning no saved profile.
            string base64String = PlayerPrefs.GetString(sessionName, null);
            if (!string.IsNullOrEmpty(base64String))
            {
                Byte[] bytes = Convert.FromBase64String(base64String);
                return new MemoryStream(bytes);
            }

            return null;
        }

        public void SaveProfile(MemoryStream fs, string sessionName)
        {
            string data = Convert.ToBase64String(fs.ToArray());
            PlayerPrefs.SetString(sessionName, data);
            // Writes PlayerPrefs to storage now rather than waiting for the application to quit.
            PlayerPrefs.Save();
        }
        #endregion
    }

    private void PreloadAdvertise()
    {
        if (manager.isNeedAdvertiser())
        {
            // A positive value sets the next advertiser at once. Otherwise the first call requests
            // a sync preload, and later spins poll until sync data is ready, then set it and reset
            // the flag.
            LastAdvertiserCoins = manager.isNeedAdvertiserCoins();

            if (LastAdvertiserCoins > 0)
            {
                manager.SetNextAdvertiser();
            }
            else
            {
                Logger.Log("Wait sync for Set Next Advertiser", "ADVERTIZER");

                 if (!preloaded)
                 {
                    preloaded = true;
                    SlibBridge.Instance.PreloadSync();
                 }
                 else if (SlibBridge.Instance.IsSyncDataReady(true))
                 {
                     Logger.Log("Start Set Next Advertiser", "ADVERTIZER");

                     preloaded = false;
                     manager.SetNextAdvertiser();
                 }
              
            }
        }
    }
    private void SetBet()
    {
        if (manager.is_DescreaseCoins())
        {
            manager.getMaxAllowedBetValue();
        }
    }
}

/// <summary>
/// Holds one column's symbols, indexed by row, as filled in by GetRoller.
/// </summary>
public struct SlotColumn
{
    public int[] Rows;

    public SlotColumn(int rowLength)
    {
        Rows = new int[rowLength];
    }

    public bool ContainsScatter
    {
        get
        {
            foreach (var symbol in Rows)
            {
                // Returns on the first scatter found; a column with no scatter yields false.
                if (symbol == Constants.SCATTER_VALUE) return true;
            }
            return false;
        }
    }
}
