/*
 * Coordinates the reel columns. Each call passes result column i to view i, and a counter of the
 * views' AnimationFinish events decides when the whole spin is over. In a dramatic spin, columns
 * up to the one with the second scatter spin normally and the rest use the longer dramatic strip.
 * When that column stops, a one-shot handler plays a drum roll and asks every column to go
 * dramatic. Freezing places super-wild copies over chosen visible cards; once all columns finish,
 * those copies replace the cards they covered before AnimationFinish is raised.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class SlotsController : MonoBehaviour
{
    [SerializeField]
    protected SlotColumnView[] columns;

    [SerializeField]
    protected ParticleSystem freeSpinParticles;

    /// <summary>
    /// Columns stopped in the current spin; reset to zero when it reaches columns.Length.
    /// </summary>
    private int columnsFinished;

    /// <summary>
    /// Copies are keyed by the card they cover, so a cell named twice in FreezeCards gets only one
    /// copy.
    /// </summary>
    private readonly Dictionary<Card, AnglerWild> freezedCopies = new Dictionary<Card, AnglerWild>();

    public event Action AnimationFinish;

    protected void Start()
    {
        foreach (var column in columns) {
            column.AnimationFinish += SlotColumn_AnimationFinish;
        }
    }

    /// <summary>
    /// View i gets result column i; views beyond slotColumns.Length are not started.
    /// </summary>
    public void Animate(SlotColumn[] slotColumns)
    {
        for (var i = 0; i < slotColumns.Length; ++i) {
            columns[i].Animate(slotColumns[i]);
        }
    }

    public void AnimateDramatically(SlotColumn[] slotColumns, int columnNumberWithSecondScatter)
    {
        for (var i = 0; i <= columnNumberWithSecondScatter; ++i) {
            columns[i].Animate(slotColumns[i]);
        }
        // The handler removes itself when it runs, so it fires once per dramatic spin.
        columns[columnNumberWithSecondScatter].AnimationFinish += ColumnNumberWithSecondScatter_AnimationFinish;

        for (var i = columnNumberWithSecondScatter + 1; i < slotColumns.Length; ++i) {
            columns[i].AnimateDramatically(slotColumns[i]);
        }
    }

    /// <summary>
    /// Each copy takes the place of the card at its frozen cell, which frees that card, and is then
    /// unfrozen. This runs after every column has finished, so all views are in FixedPosition.
    /// </summary>
    private void UnfreezeCards()
    {
        foreach (var copy in freezedCopies.Values) {
            var column = columns[copy.freezedCol];
            column.ReplaceCardByIndex(copy.freezedRow, copy);

            copy.Unfreeze();
        }

        freezedCopies.Clear();
    }

    /// <summary>
    /// Call only while the columns are stopped, because GetVisibleCardByIndex throws otherwise.
    /// Only cells the game logic reports as frozen get a copy.
    /// </summary>
    public void FreezeCards(IEnumerable<GameLogic.GameWinCellRecord> indexes)
    {
        var logic = GameContext.GameLogic;

        foreach (var index in indexes) {
            if (logic.IsFreeze(index.col, index.row)) {
                var card = GetCard(index);
                if (!freezedCopies.ContainsKey(card)) {
                    var cardCopy = GetCardCopy(index);
                    freezedCopies.Add(card, cardCopy);

                    cardCopy.Freeze(index.col, index.row);
                }
            }
        }
    }

    public Card GetCard(GameLogic.GameWinCellRecord slotIndex)
    {
        var column = columns[slotIndex.col];
        var card = column.GetVisibleCardByIndex(slotIndex.row);
        return card;
    }

    private AnglerWild GetCardCopy(GameLogic.GameWinCellRecord slotIndex)
    {
        var column = columns[slotIndex.col];
        var cardCopy = column.CopyVisibleCardByIndex(slotIndex.row);
        return cardCopy;
    }

    public IList<Card> GetCards(GameLogic.GameWinCellRecord[] indexes)
    {
        var result = new List<Card>(indexes.Length);
        foreach (var slotIndex in indexes) {
            result.Add(GetCard(slotIndex));
        }
        return result;
    }

    public void Initialize(SlotColumn[] slotColumns)
    {
        for (var i = 0; i < slotColumns.Length; i++) {
            columns[i].Initialize(slotColumns[i]);
        }
    }

    /// <summary>
    /// Only columns 0, 2 and 4 reverse, so the array needs at least five views; the new direction
    /// applies from their next layout.
    /// </summary>
    public void SetFreeSpinMode(bool freeSpin)
    {
        var direction = freeSpin ?
            SlotColumnView.Direction.Backward :
            SlotColumnView.Direction.Forward;

        columns[0].direction = direction;
        columns[2].direction = direction;
        columns[4].direction = direction;

        if (freeSpin) {
            freeSpinParticles.Play();
        }
        else {
            freeSpinParticles.Stop();
        }
    }

    public void Stop()
    {
        foreach (var column in columns) {
            column.Stop();
        }
    }

    /// <summary>
    /// Columns that have already stopped are in FixedPosition and ignore the call; only those still
    /// waiting or scrolling switch.
    /// </summary>
    private void ColumnNumberWithSecondScatter_AnimationFinish(object sender, EventArgs eventArgs)
    {
        var column = (SlotColumnView) sender;
        column.AnimationFinish -= ColumnNumberWithSecondScatter_AnimationFinish;

        MasterAudio.PlaySound(Constants.Audio.FX_REEL_STOP_DRUM_ROLL);
        foreach (var c in columns) {
            c.ActivateDramaticallyAnimation();
        }
    }

    /// <summary>
    /// The final stop unfreezes the copies, stops the drum roll started by the dramatic handler,
    /// and raises the controller's event.
    /// </summary>
    private void SlotColumn_AnimationFinish(object sender, EventArgs eventArgs)
    {
        columnsFinished++;
        if (columnsFinished == columns.Length) {
            columnsFinished = 0;

            UnfreezeCards();

            MasterAudio.StopAllOfSound(Constants.Audio.FX_REEL_STOP_DRUM_ROLL);
            OnAnimationFinish();
        }
    }

    private void OnAnimationFinish()
    {
        var handler = AnimationFinish;
        if (handler != null) {
            handler();
        }
    }
}
