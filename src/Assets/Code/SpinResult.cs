/*
 * Holds the outcome of one spin: win records sorted into named slots, the reel columns and the
 * total-win summary. InitializeLines empties every slot and then sorts the new records by type, so
 * each call replaces the previous spin's lines instead of adding to them. InitializeStarburstLine
 * builds an extra line from the manager's frozen cells and has to run after InitializeLines, which
 * clears it. IsWin reads the TotalWin classes and then the starburst line. A separate flag tracks
 * whether the special action for this result has completed.
 */
using System;
using System.Collections.Generic;
using GameLogic;
using UnityEngine;

public class SpinResult
{
    /// <summary>
    /// Set by CompleteSpecialAction, reset by ClearSpecialActions and read through
    /// IsCompleteSpecialAction.
    /// </summary>
    private bool is_complete_special_actions;

    public SpinResult()
    {
        AllSimpleLines = new List<GameWinRecord>();
    }

    public GameWinRecord AdvertiseLine { get; private set; }

    public List<GameWinRecord> AllSimpleLines { get; private set; }

    public GameWinRecord BonusGameLine { get; private set; }

    public GameWinRecord DiamondsLine { get; private set; }

    public GameWinRecord ExperienceLine { get; private set; }

    public GameWinRecord FreespinLine { get; private set; }

    public GameWinRecord StarburstLine { get; private set; }

    public int ColumnNumberWithSecondScatter;
    public SlotColumn[] Columns;

    public bool NeedToPlayDramaticAnimation;

    public List<GameTotalWinRecord> TotalWin;

    public void ClearSpecialActions()
    {
        is_complete_special_actions = false;
    }

    public void CompleteSpecialAction()
    {
        is_complete_special_actions = true;
    }

    /// <summary>
    /// With an empty sequence every named line ends up null and AllSimpleLines ends up empty.
    /// </summary>
    public void InitializeLines(IEnumerable<GameWinRecord> records)
    {
        ClearLines();
        FillLines(records);
    }

    /// <summary>
    /// Each frozen cell becomes a winning cell at the same column and row, so two frozen cells give
    /// a line of two cells. With no frozen cells StarburstLine is left as it was, which is null
    /// only if InitializeLines ran first.
    /// </summary>
    public void InitializeStarburstLine(GameManager manager)
    {
        var cells = manager.getFreezeList();
        if (cells.Count > 0)
        {
            StarburstLine = new GameWinRecord { cells = new GameWinCellRecord[cells.Count] };
            for (int i = 0; i < cells.Count; i++)
            {
                var cell = cells[i];
                StarburstLine.cells[i] = new GameWinCellRecord { col = cell.col, row = cell.row, win = true };
            }
        }
    }

    public bool IsCompleteSpecialAction()
    {
        return is_complete_special_actions;
    }

    /// <summary>
    /// Returns true on the first TotalWin entry whose class counts as a win. The no-win,
    /// no-freespin and both experience classes are skipped, so diamond or spin experience alone is
    /// not a win. If no entry qualifies, a starburst line still makes the spin a win. A class value
    /// outside the listed cases throws.
    /// </summary>
    public bool IsWin()
    {
        foreach (var win in TotalWin)
        {
            switch (win.classWin)
            {
                case GameClassWin.cwNone:
                    break;
                case GameClassWin.cwSmall:
                    return true;
                case GameClassWin.cwMedium:
                    return true;
                case GameClassWin.cw5OfKind:
                    return true;
                case GameClassWin.cwBig:
                    return true;
                case GameClassWin.cwExtraBig:
                    return true;
                case GameClassWin.cwUltraBig:
                    return true;
                case GameClassWin.cwFreeSpin:
                    return true;
                case GameClassWin.cwNoWin:
                    break;
                case GameClassWin.cwNoFreespin:
                    break;
                case GameClassWin.cwExpDiamond:
                    break;
                case GameClassWin.cwExpSpin:
                    break;
                case GameClassWin.cwAdvertise:
                    return true;
                case GameClassWin.cwBonus:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        if (StarburstLine != null)
        {
            return true;
        }
        return false;
    }

    private void ClearLines()
    {
        BonusGameLine = null;
        DiamondsLine = null;
        ExperienceLine = null;
        FreespinLine = null;
        AdvertiseLine = null;
        StarburstLine = null;
        AllSimpleLines.Clear();
    }

    /// <summary>
    /// In the single-line slots a later record of the same type overwrites an earlier one. Only
    /// AllSimpleLines keeps every record.
    /// </summary>
    private void FillLines(IEnumerable<GameWinRecord> records)
    {
        foreach (var record in records)
        {
            switch (record.type)
            {
                // An experience record with cells goes to the diamonds line. One with an empty
                // cell array goes to the experience line.
                case GameTypeWin.wtExperience:
                    if (record.cells.Length > 0)
                    {
                        DiamondsLine = record;
                    }
                    else
                    {
                        ExperienceLine = record;
                    }
                    break;
                case GameTypeWin.wtBonusGame:
                    BonusGameLine = record;
                    break;
                case GameTypeWin.wtFreespin:
                    FreespinLine = record;
                    break;
                case GameTypeWin.wtAdvertise:
                    AdvertiseLine = record;
                    break;
                default:
                    AllSimpleLines.Add(record);
                    break;
            }
        }
    }
}
