/*
 * Turns winning records of a spin into ExecutingActions that show them. Each action freezes the
 * record's cards, draws pooled Line objects across bet lines and animates the winning cards. After
 * a wait, it hides them and moves on to its next actions. Experience wins go to a
 * DiamondsController instead. Card animation is reference-counted in animatedCards, so a card
 * shared by overlapping shows stays animated until the last of them hides it. Initialize must
 * supply the DiamondsController before any experience win is shown.
 */
using System.Collections;
using System.Collections.Generic;
using Dranera.Unity.Actions;
using GameLogic;
using UnityEngine;

public class WinVisualiser : MonoBehaviour
{
    #region Fields

    [SerializeField]
    protected float allLinesShowTime = 2f;

    [SerializeField]
    protected float lineDrawTime = 0.5f;

    [SerializeField]
    protected Line linePrefab;

    [SerializeField]
    protected ReverseLine reverseLinePrefab;

    [SerializeField]
    protected float singleLineShowTime = 2f;

    [SerializeField]
    protected SlotsController slotsController;

    [SerializeField]
    protected float specialLineShowTime = 1.5f;

    /// <summary>
    /// How many active shows are animating each card; a card leaves the dictionary when its count
    /// returns to zero.
    /// </summary>
    private readonly Dictionary<Card, int> animatedCards = new Dictionary<Card, int>();

    private DiamondsController diamondsController;

    private Pool<Line> linesPool;

    #endregion

    #region Unity

    protected void Awake()
    {
        // 32 is only the starting list capacity; the pool grows past it.
        linesPool = new Pool<Line>(32);
    }

    #endregion

    #region Public

    public ExecutingAction GetShowAllLinesAction(SpinResult spinResult)
    {
        var lines = spinResult.AllSimpleLines.ToArray();

        return new ShowWinAction(this, lines, true, lineDrawTime + allLinesShowTime, true);
    }

    /// <summary>
    /// With hide false the action waits only lineDrawTime (0.5 s) and moves on leaving line and
    /// cards shown; they go when the same action runs again or is terminated.
    /// </summary>
    public ExecutingAction GetShowSingleLineAction(GameWinRecord line, bool hide)
    {
        var showTime = hide ? lineDrawTime + singleLineShowTime : lineDrawTime;

        return new ShowWinAction(this, new[] { line }, true, showTime, hide);
    }

    /// <summary>
    /// Special wins draw no line and hide after specialLineShowTime (1.5 s); experience wins only
    /// start diamond animations.
    /// </summary>
    public ExecutingAction GetShowSpecialLineAction(GameWinRecord line)
    {
        if (line.type == GameTypeWin.wtExperience)
        {
            return new ShowDiamondsAction(this, line);
        }

        return new ShowWinAction(this, new[] { line }, false, specialLineShowTime, true);
    }

    public void Initialize(DiamondsController diamonds)
    {
        diamondsController = diamonds;
    }

    #endregion

    #region Privates

    private void AnimateCard(Card card)
    {
        int count;
        // TryGetValue leaves count at 0 for a new card, so the first show stores 1.
        animatedCards.TryGetValue(card, out count);
        animatedCards[card] = count + 1;

        card.Animated = true;
    }

    private bool CanDrawLine(GameWinRecord record)
    {
        // Only bet-line wins with at least two cells, since a line needs two points.
        return record.type == GameTypeWin.wtBetline && record.cells != null && record.cells.Length > 1;
    }

    private Line DrawLine(GameWinRecord record)
    {
        var prefab = record.lineSide == GameWinSideLine.wsRight && reverseLinePrefab != null ?
            reverseLinePrefab :
            linePrefab;

        if (prefab == null)
        {
            return null;
        }

        var cells = new List<GameWinCellRecord>(record.cells);
        // Sorted on a copy by column so the line runs left to right without reordering
        // record.cells.
        cells.Sort((a, b) => a.col.CompareTo(b.col));

        var positions = new Vector3[cells.Count];
        for (var i = 0; i < cells.Count; i++)
        {
            positions[i] = slotsController.GetCard(cells[i]).CachedTransform.position;
        }

        var line = linesPool.GetObject(prefab.gameObject);
        // Drawn lines are parented to this visualiser.
        line.transform.parent = transform;
        line.Draw(positions, lineDrawTime);

        return line;
    }

    private void Hide(List<Line> lines, List<Card> cards)
    {
        foreach (var line in lines)
        {
            if (line != null)
            {
                // Returns the line for reuse by the pool; null entries are skipped.
                line.Free();
            }
        }
        // Clearing both lists makes a second Hide on the same lists do nothing.
        lines.Clear();

        foreach (var card in cards)
        {
            StopCardAnimation(card);
        }
        cards.Clear();
    }

    private void Show(GameWinRecord[] records, bool drawLines, List<Line> lines, List<Card> cards)
    {
        foreach (var record in records)
        {
            if (record == null || record.cells == null)
            {
                continue;
            }

            // Cards of every record with cells are frozen, whether or not a line is drawn for it.
            slotsController.FreezeCards(record.cells);

            if (drawLines && CanDrawLine(record))
            {
                var line = DrawLine(record);
                if (line != null)
                {
                    lines.Add(line);
                }
            }

            foreach (var cell in record.cells)
            {
                if (cell.win)
                {
                    var card = slotsController.GetCard(cell);
                    AnimateCard(card);
                    // A card winning in two records is added and counted twice, and Hide releases
                    // it twice, so the counts balance.
                    cards.Add(card);
                }
            }
        }
    }

    private void StopCardAnimation(Card card)
    {
        int count;
        // A card with no count, such as one already released, is left alone.
        if (!animatedCards.TryGetValue(card, out count))
        {
            return;
        }

        if (count > 1)
        {
            animatedCards[card] = count - 1;
            return;
        }

        // The entry is removed even when the card is already destroyed, so the dictionary does not
        // keep it.
        animatedCards.Remove(card);
        if (card != null)
        {
            card.Animated = false;
        }
    }

    #endregion

    #region Nested type: ShowDiamondsAction

    /// <summary>
    /// Starts the diamond animations, when a DiamondsController was given, and moves on at once
    /// without waiting for them; there is nothing to stop.
    /// </summary>
    private class ShowDiamondsAction : ExecutingAction, ITerminated
    {
        private readonly WinVisualiser owner;
        private readonly GameWinRecord record;

        public ShowDiamondsAction(WinVisualiser owner, GameWinRecord record)
        {
            this.owner = owner;
            this.record = record;
        }

        public override void Execute()
        {
            if (owner.diamondsController != null)
            {
                owner.diamondsController.ShowCardsAnimations(record);
            }

            InvokeNextActions();
        }

        public void Terminate()
        {
        }
    }

    #endregion

    #region Nested type: ShowWinAction

    /// <summary>
    /// One showing of records. The lists hold what it drew, so the same instance can be executed
    /// again or terminated and clean up only its own lines and cards.
    /// </summary>
    private class ShowWinAction : ExecutingAction, ITerminated
    {
        private readonly List<Card> cards = new List<Card>();
        private readonly bool drawLines;
        private readonly bool hide;
        private readonly List<Line> lines = new List<Line>();
        private readonly WinVisualiser owner;
        private readonly GameWinRecord[] records;
        private readonly float showTime;
        private bool terminated;

        public ShowWinAction(WinVisualiser owner, GameWinRecord[] records, bool drawLines, float showTime, bool hide)
        {
            this.owner = owner;
            this.records = records;
            this.drawLines = drawLines;
            this.showTime = showTime;
            this.hide = hide;
        }

        public override void Execute()
        {
            terminated = false;

            // Clears anything left from an earlier run of this same action before showing again.
            owner.Hide(lines, cards);
            owner.Show(records, drawLines, lines, cards);

            // The coroutine runs on the visualiser, so it stops if that object is destroyed or
            // deactivated.
            owner.StartCoroutine(Run());
        }

        public void Terminate()
        {
            // Only hides; next actions are not invoked, and a pending Run sees terminated and
            // stops.
            terminated = true;

            owner.Hide(lines, cards);
        }

        private IEnumerator Run()
        {
            // With no show time the coroutine reaches InvokeNextActions before its first yield, so
            // the next actions run inside Execute itself.
            if (showTime > 0f)
            {
                yield return new WaitForSeconds(showTime);
            }

            if (terminated)
            {
                yield break;
            }

            if (hide)
            {
                owner.Hide(lines, cards);
            }

            InvokeNextActions();
        }
    }

    #endregion
}
