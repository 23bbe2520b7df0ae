/*
 * Scrolls a label horizontally as a ticker. Show places it at the positive padded-width offset and
 * tweens it to the mirrored negative offset. IsShowing stays true until the tween finishes or Hide
 * is called. Awake must run before Show, because it creates the finish callback that clears
 * IsShowing.
 */
using UnityEngine;

public class RunningLine : MonoBehaviour
{
    #region Fields

    [SerializeField]
    protected UILabel label;

    [SerializeField]
    protected float speed;

    private Transform cachedTransform;
    private EventDelegate finishEventDelegate;
    private TweenPosition tween;

    #endregion

    #region Properties

    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }

    public bool IsShowing { get; private set; }

    #endregion

    #region Methods

    protected void Awake()
    {
        finishEventDelegate = new EventDelegate(OnHided);
    }

    public void Hide()
    {
        // Hide resets position and disables the label and tween, so a later Show restarts from the
        // beginning.
        IsShowing = false;
        SetToStartPosition();
        label.enabled = false;

        if (tween != null)
        {
            tween.enabled = false;
        }
    }

    public void Show(string text)
    {
        IsShowing = true;

        label.enabled = true;
        label.text = text;
        SetToStartPosition();

        // Travel covers twice the padded width, and time is that distance over speed. For example,
        // width 200 pads to 220, giving 440 units, which at speed 110 takes 4 seconds.
        var time = (GetWidth() * 2) / speed;

        tween = TweenPosition.Begin(gameObject, time, GetEndPosition());
        tween.ignoreTimeScale = false;

        // TweenPosition.Begin reuses an existing component on the object, so this check stops the
        // callback being added again on repeated shows.
        if (!tween.onFinished.Contains(finishEventDelegate))
        {
            tween.onFinished.Add(finishEventDelegate);
        }
    }

    private Vector3 GetEndPosition()
    {
        var width = GetWidth() * -1;
        var end = CachedTransform.localPosition;
        end.x = width;

        return end;
    }

    private Vector3 GetStartPosition()
    {
        var width = GetWidth();
        var start = CachedTransform.localPosition;
        start.x = width;

        return start;
    }

    private float GetWidth()
    {
        // The 10 percent padding sets both the start and end offsets and the travel distance.
        return label.width*1.1f;
    }

    private void OnHided()
    {
        IsShowing = false;
    }

    private void SetToStartPosition()
    {
        CachedTransform.localPosition = GetStartPosition();
    }

    #endregion
}
