/*
 * Drives one reel of a slot machine. It keeps an ordered list of card objects under a grid, lays
 * them out one cell apart, and moves its own transform with NGUI position tweens, so the column
 * scrolls through a strip of random cards and stops on the generated rows. Animate appends filler
 * cards and the result rows, resets the column to y zero and starts a delay coroutine. The stages
 * Delay, StartRotation, Rotation (or QuickRotation or DramaticRotation) and EndRotation then chain
 * through tween finish callbacks, with currentState recording which one is running. When the last
 * tween ends, all but the last five cards are freed and the layout is reset so the same faces stay
 * in view, then AnimationFinish is raised. Visible cards can only be read while the column is
 * stopped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlotColumnView : MonoBehaviour
{
    [SerializeField]
    protected CardsFactory cardsFactory;

    [SerializeField]
    protected Transform columnGrid;

    [SerializeField]
    protected float cellHight = 144;

    /// <summary>
    /// Seconds of scaled game time the Animation coroutine waits before the column starts to move.
    /// </summary>
    [SerializeField]
    protected float delay;

    /// <summary>
    /// Number of cards a dramatic spin scrolls past; GenerateCards copies this or
    /// rotationCardsAmount into rotationCards.
    /// </summary>
    [SerializeField]
    protected int dramaticRotationCardsAmount = 25;

    /// <summary>
    /// Cells per second for the linear dramatic scroll.
    /// </summary>
    [SerializeField]
    protected float dramaticRotationSpeed = 25.6f;

    [SerializeField]
    protected int rotationCardsAmount = 25;

    /// <summary>
    /// Cells per second for Rotation. With the defaults, 25 cards plus two 0.3-cell overshoots make
    /// 25.6 cells, so a normal spin takes one second.
    /// </summary>
    [SerializeField]
    protected float rotationSpeed = 25.6f;

    private Transform cachedTransform;

    private List<Card> cards;

    /// <summary>
    /// Starts as FixedPosition, the enum's first value, so visible cards can be read before any
    /// spin.
    /// </summary>
    private RotationState currentState;

    private EventDelegate endRotationEventDelegate;

    private EventDelegate finishAnimationEventDelegate;

    /// <summary>
    /// Card count of the current spin, read by GetRotationTargetPosition; it stays zero until the
    /// first Animate.
    /// </summary>
    private int rotationCards;

    private EventDelegate rotationEventDelegate;

    /// <summary>
    /// Result column last passed to CreateCards; EndRotation checks it for a scatter to choose the
    /// stop sound.
    /// </summary>
    private SlotColumn generatedColumn;

    /// <summary>
    /// Read at every layout and target calculation, so a new value takes effect from the next one.
    /// </summary>
    public Direction direction;

    public event EventHandler AnimationFinish;

    public Transform CachedTransform
    {
        get {
            if (cachedTransform == null) {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }

    /// <summary>
    /// The delegates are built once, so Tween attaches the same instances to each tween's finish
    /// list.
    /// </summary>
    protected void Awake()
    {
        cards = new List<Card>();

        rotationEventDelegate = new EventDelegate(Rotation);
        endRotationEventDelegate = new EventDelegate(EndRotation);
        finishAnimationEventDelegate = new EventDelegate(OnAnimationFinish);
    }

    /// <summary>
    /// Switches a column that has not yet reached its stop into the linear dramatic scroll. Columns
    /// that are stopping, stopped or already dramatic ignore the call.
    /// </summary>
    public void ActivateDramaticallyAnimation()
    {
        switch (currentState) {
            case RotationState.FixedPosition:
                break;
            case RotationState.StartRotation:
                DramaticRotation();
                break;
            case RotationState.Rotation:
                DramaticRotation();
                break;
            case RotationState.EndRotation:
                break;
            case RotationState.QuickRotation:
                break;
            case RotationState.DramaticRotation:
                break;
            case RotationState.Delay:
                DramaticRotation();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public void Animate(SlotColumn slotColumn)
    {
        Animate(slotColumn, false);
    }

    public void AnimateDramatically(SlotColumn slotColumn)
    {
        Animate(slotColumn, true);
    }

    /// <summary>
    /// Frees the card at the row and stores newCard in its place without moving or reparenting it,
    /// so newCard must already be placed, as CopyVisibleCardByIndex does.
    /// </summary>
    public void ReplaceCardByIndex(int index, Card newCard)
    {
        var card = cards[index + 1];
        card.Free();

        cards[index + 1] = newCard;
    }

    /// <summary>
    /// The +1 skips the leading padding card, so row 0 is cards[1]. The call throws in any state
    /// other than FixedPosition.
    /// </summary>
    public Card GetVisibleCardByIndex(int index)
    {
        if (currentState == RotationState.FixedPosition) {
            return cards[index + 1];
        }

        throw new Exception(string.Format("Couldn't get active card in the {0} state", currentState));
    }

    /// <summary>
    /// Places a super-wild card from the factory under the same parent, at the same position and
    /// scale, so it covers the visible card. The original card stays in the list.
    /// </summary>
    public AnglerWild CopyVisibleCardByIndex(int index)
    {
        var card = GetVisibleCardByIndex(index);
        var cardCopy = cardsFactory.GetSuperWild(card);

        var cardCopyCachedTransform = cardCopy.CachedTransform;
        var cardCachedTransform = card.CachedTransform;
        cardCopyCachedTransform.position = cardCachedTransform.position;
        cardCopyCachedTransform.parent = cardCachedTransform.parent;
        cardCopyCachedTransform.localScale = cardCachedTransform.localScale;
        return cardCopy;
    }

    /// <summary>
    /// Builds the resting layout without animation: one random card, the column's rows, then one
    /// random card. With three rows this gives five cards, the same number kept after each spin.
    /// </summary>
    public void Initialize(SlotColumn column)
    {
        AddRandomCards(1);
        CreateCards(column);
        AddRandomCards(1);

        RepositionCards();
    }

    /// <summary>
    /// Cuts a spin short. From Delay, StartRotation or Rotation it jumps to QuickRotation; later
    /// stages are already heading to the stop and are left alone.
    /// </summary>
    public void Stop()
    {
        switch (currentState) {
            case RotationState.FixedPosition:
                break;
            case RotationState.StartRotation:
                QuickRotation();
                break;
            case RotationState.Rotation:
                QuickRotation();
                break;
            case RotationState.EndRotation:
                break;
            case RotationState.QuickRotation:
                break;
            case RotationState.DramaticRotation:
                break;
            case RotationState.Delay:
                QuickRotation();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Scrolls linearly from the current position to the rotation target. Because Tween clears the
    /// finish list, the interrupted stage's callback is dropped and EndRotation follows instead.
    /// </summary>
    protected void DramaticRotation()
    {
        currentState = RotationState.DramaticRotation;

        var target = GetRotationTargetPosition();
        var distance = CachedTransform.localPosition.y - target;
        var cardsPassed = Math.Abs(distance) / cellHight;
        var time = cardsPassed / dramaticRotationSpeed;

        Tween(target, time, UITweener.Method.Linear, endRotationEventDelegate);
    }

    /// <summary>
    /// Eases back by the 0.3-cell overshoot in 0.1 s. Forward with 144-unit cells, the column moves
    /// from -3643.2 to -3600, exactly rotationCards cells from its start.
    /// </summary>
    protected void EndRotation()
    {
        currentState = RotationState.EndRotation;

        var target = GetEndRotationTargetPosition();
        var time = 0.1f;
        const UITweener.Method tweenMethod = UITweener.Method.EaseOut;

        if (generatedColumn.ContainsScatter) {
            MasterAudio.PlaySound(Constants.Audio.FX_REEL_STOP_BONUS);
        }
        else {
            MasterAudio.PlaySound(Constants.Audio.REEL_STOP);
        }
        Tween(target, time, tweenMethod, finishAnimationEventDelegate);
    }

    /// <summary>
    /// Same target as Rotation at a quarter of its duration. From y 0 with default settings, the
    /// 3643.2-unit trip is about 25.3 cells and takes roughly 0.25 s.
    /// </summary>
    protected void QuickRotation()
    {
        currentState = RotationState.QuickRotation;

        var target = GetRotationTargetPosition();
        var distance = CachedTransform.localPosition.y - target;
        var cardsPassed = Math.Abs(distance) / cellHight;
        var time = cardsPassed / rotationSpeed;

        const UITweener.Method tweenMethod = UITweener.Method.EaseInOut;
        Tween(target, time / 4f, tweenMethod, endRotationEventDelegate);
    }

    /// <summary>
    /// Main scroll, started by StartRotation's callback. Forward with defaults it runs from 43.2 to
    /// -3643.2: 3686.4 units, or 25.6 cells, which takes 1 s at 25.6 cells per second.
    /// </summary>
    protected void Rotation()
    {
        currentState = RotationState.Rotation;

        var target = GetRotationTargetPosition();
        var distance = CachedTransform.localPosition.y - target;
        var cardsPassed = Math.Abs(distance) / cellHight;
        var time = cardsPassed / rotationSpeed;

        const UITweener.Method tweenMethod = UITweener.Method.EaseInOut;
        Tween(target, time, tweenMethod, endRotationEventDelegate);
    }

    /// <summary>
    /// Pulls the column 0.3 cells against the scroll as a wind-up. UP_OFFSET also serves as the
    /// tween time, 0.3 s.
    /// </summary>
    protected void StartRotation()
    {
        currentState = RotationState.StartRotation;

        var target = GetStartRotationTargetPosition();
        const float time = UP_OFFSET;
        const UITweener.Method tweenMethod = UITweener.Method.EaseOut;

        Tween(target, time, tweenMethod, rotationEventDelegate);

    }

    /// <summary>
    /// Parents the card under columnGrid at unit scale and appends it; the layout code depends on
    /// list order.
    /// </summary>
    private void AddCardToGrid(Card card)
    {
        card.CachedTransform.parent = columnGrid;
        card.CachedTransform.localScale = Vector3.one;

        cards.Add(card);
    }

    private void AddRandomCards(int amount)
    {
        for (var i = 0; i < amount; i++) {
            var card = cardsFactory.GetRandomCard();
            AddCardToGrid(card);
        }
    }

    /// <summary>
    /// Cards are added and laid out before the column is reset to y 0, so the faces currently shown
    /// stay in place when the spin begins.
    /// </summary>
    private void Animate(SlotColumn slotColumn, bool dramatically)
    {
        GenerateCards(slotColumn, dramatically);

        ToStartPosition();

        StartCoroutine(Animation());
    }

    /// <summary>
    /// Counts the delay down frame by frame. If Stop or ActivateDramaticallyAnimation changes the
    /// state during the wait, the loop exits early and StartRotation is skipped, because that call
    /// has already started its own tween.
    /// </summary>
    private IEnumerator Animation()
    {
        currentState = RotationState.Delay;

        var currentDelay = delay;
        while (currentDelay > 0 && currentState == RotationState.Delay) {
            currentDelay -= Time.deltaTime;
            yield return null;
        }

        if (currentState == RotationState.Delay) {
            StartRotation();
        }    
    }

    private void CreateCards(SlotColumn column)
    {
        foreach (var key in column.Rows) {
            var card = cardsFactory.GetCardByKey(key);
            AddCardToGrid(card);
        }
        generatedColumn = column;
    }

    /// <summary>
    /// Appends exactly rotationCards new cards: rotationCards minus the row count minus 1 random
    /// cards, then the rows, then one random card. For example, 25 with three rows gives 21, 3 and
    /// 1. The column ends rotationCards cells from its start, so the view lands on cards that many
    /// places further along the list.
    /// </summary>
    private void GenerateCards(SlotColumn column, bool dramatically)
    {
        rotationCards = dramatically ? 
            dramaticRotationCardsAmount :
            rotationCardsAmount;

        var cards = rotationCards - column.Rows.Length - 1;
        AddRandomCards(cards);
        CreateCards(column);
        AddRandomCards(1);

        RepositionCards();
    }

    /// <summary>
    /// Zero-pads to three digits; for example, 7 becomes "007".
    /// </summary>
    private string GetCardName(int number)
    {
        return number.ToString("D3");
    }

    /// <summary>
    /// Removes the overshoot so the final position is rotationCards cells from zero: -144 × 25 =
    /// -3600 forward and +3600 backward.
    /// </summary>
    private float GetEndRotationTargetPosition()
    {
        switch (direction) {
            case Direction.Forward:
                return GetRotationTargetPosition() + cellHight * UP_OFFSET;
            case Direction.Backward:
                return GetRotationTargetPosition() - cellHight * UP_OFFSET;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Start target plus the full travel of rotationCards cells and two overshoots, with the sign
    /// set by direction. Forward defaults give 43.2 - 3600 - 86.4 = -3643.2.
    /// </summary>
    private float GetRotationTargetPosition()
    {
        switch (direction) {
            case Direction.Forward:
                return GetStartRotationTargetPosition() + (-cellHight * rotationCards - 2f * cellHight * UP_OFFSET);
            case Direction.Backward:
                return GetStartRotationTargetPosition() - (-cellHight * rotationCards - 2f * cellHight * UP_OFFSET);
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Wind-up point 0.3 cells past zero: +43.2 forward and -43.2 backward with 144-unit cells.
    /// </summary>
    private float GetStartRotationTargetPosition()
    {
        switch (direction) {
            case Direction.Forward:
                return 0 + cellHight * UP_OFFSET;
            case Direction.Backward:
                return 0 - cellHight * UP_OFFSET;
            default:
                throw new ArgumentOutOfRangeException();
        }
        
    }

    /// <summary>
    /// Trims to the last five cards and snaps back to y 0. The layout then puts those cards where
    /// the scrolled column was showing them, so nothing visibly jumps. The state becomes
    /// FixedPosition before the event is raised, so handlers can read visible cards.
    /// </summary>
    private void OnAnimationFinish()
    {
        StayOnlyVisibleCards(VISIBLE_CARDS);
        ToStartPosition();

        currentState = RotationState.FixedPosition;
        var handler = AnimationFinish;
        if (handler != null) {
            handler(this, EventArgs.Empty);
        }
    }

    private void RepositionCards()
    {
        switch (direction) {
            case Direction.Forward:
                RepositionForForwardDirection();
                break;
            case Direction.Backward:
                RepositionForBackwardDirection();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Layout for a column that scrolls upward. The first five cards keep the i × cellHight slots,
    /// the middle cards go one cell apart below zero, and the last five go further down in reverse
    /// list order. Once the column climbs rotationCards cells, they appear in forward-layout order.
    /// Example with 30 cards: indexes 5 to 24 sit at -1 to -20 cells, then index 29 at -21 down to
    /// index 25 at -25. With fewer than five cards nothing is moved.
    /// </summary>
    private void RepositionForBackwardDirection()
    {
        if (cards.Count >= VISIBLE_CARDS) {
            for (var i = 0; i < VISIBLE_CARDS; ++i) {
                var card = cards[i];
                card.CachedTransform.localPosition = new Vector3(0f, i * cellHight, 0f);
            }

            if (cards.Count > VISIBLE_CARDS) {
                var currentUpperOffset = -1;
                for (var i = VISIBLE_CARDS; i < cards.Count - VISIBLE_CARDS; ++i) {
                    var card = cards[i];
                    card.CachedTransform.localPosition = new Vector3(0f, currentUpperOffset * cellHight, 0f);
                    currentUpperOffset--;
                }

                for (var i = cards.Count - 1; i >= cards.Count - VISIBLE_CARDS; --i) {
                    var card = cards[i];
                    card.CachedTransform.localPosition = new Vector3(0f, currentUpperOffset * cellHight, 0f);
                    currentUpperOffset--;
                }
            }
        }
    }

    /// <summary>
    /// Stacks every card upward from zero in list order and renames each one after its index.
    /// </summary>
    private void RepositionForForwardDirection()
    {
        for (var i = 0; i < cards.Count; ++i) {
            var card = cards[i];
            card.CachedTransform.localPosition = new Vector3(0f, i * cellHight, 0f);
            card.gameObject.name = GetCardName(i);
        }
    }

    /// <summary>
    /// Keeps the last amount cards in their list order and frees the others; the list needs at
    /// least amount cards.
    /// </summary>
    private void StayOnlyVisibleCards(int amount)
    {
        var lastAmountCards = new List<Card>();
        for (var i = amount; i > 0; --i) {
            var lastCard = cards[cards.Count - i];
            lastAmountCards.Add(lastCard);
        }

        foreach (var card in cards) {
            if (!lastAmountCards.Contains(card)) {
                card.Free();
            }
        }

        // The list is swapped only after the loop, because the loop is enumerating it.
        cards = lastAmountCards;

        RepositionCards();
    }

    /// <summary>
    /// Reading CachedTransform first fills the cachedTransform field that the last line writes
    /// through.
    /// </summary>
    private void ToStartPosition()
    {
        var cursor = CachedTransform.localPosition;
        cursor.y = START_POSITION;
        cachedTransform.localPosition = cursor;
    }

    /// <summary>
    /// Tweens this object's y to target, keeping x and z, in scaled time. Clearing the finish list
    /// means each tween calls only the next stage passed here.
    /// </summary>
    private void Tween(float target, float time, UITweener.Method method, EventDelegate endEventDelegate)
    {
        var offset = CachedTransform.localPosition;
        offset.y = target;

        var tween = TweenPosition.Begin(gameObject, time, offset);
        tween.method = method;
        tween.ignoreTimeScale = false;
        tween.onFinished.Clear();
        if (endEventDelegate != null) {
            tween.onFinished.Add(endEventDelegate);
        }
    }

    public enum Direction
    {
        Forward,
        Backward
    }

    private enum RotationState
    {
        FixedPosition,
        Delay,
        StartRotation,
        Rotation,
        EndRotation,
        QuickRotation,
        DramaticRotation
    }
    private const int START_POSITION = 0;

    /// <summary>
    /// Overshoot in cells; in StartRotation it is also the wind-up duration in seconds.
    /// </summary>
    private const float UP_OFFSET = 0.3f;

    /// <summary>
    /// Number of cards kept after a spin and given fixed slots by the backward layout.
    /// </summary>
    private const int VISIBLE_CARDS = 5;
}
