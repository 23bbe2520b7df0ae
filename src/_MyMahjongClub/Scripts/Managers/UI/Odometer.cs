/*
 * Shows a number on a UILabel, falling back to a UILabel on the same object. UpdateValue starts a
 * linear count from the displayed value to a new target over animationTime seconds. Update
 * advances the count each frame until it lands exactly on the target. InitializeValue sets a value
 * at once, and ShowNumber counts up from 0.
 */
using System;
using System.Globalization;
using UnityEngine;

public class Odometer : MonoBehaviour
{
    #region Fields

    [SerializeField]
    protected float animationTime = 1f;

    [SerializeField]
    protected UILabel label;

    private bool animating;
    private int currentValue;
    private float elapsedTime;
    private int startValue;
    private int targetValue;

    #endregion

    #region Properties

    public float AnimationTime
    {
        get { return animationTime; }
        set { animationTime = value; }
    }

    public int TargetValue
    {
        get { return targetValue; }
    }

    private UILabel Label
    {
        get
        {
            if (label == null)
            {
                label = GetComponent<UILabel>();
            }
            return label;
        }
    }

    #endregion

    #region Unity

    protected void Update()
    {
        if (!animating)
        {
            return;
        }

        elapsedTime += Time.deltaTime;

        if (elapsedTime >= animationTime)
        {
            animating = false;
            SetCurrentValue(targetValue);
        }
        else
        {
            var factor = elapsedTime / animationTime;
            // The difference is taken in long and double, so a large span cannot overflow int. For
            // example, start 100, target 200 and factor 0.25 give 125.
            var value = startValue + ((long)targetValue - startValue) * (double)factor;
            SetCurrentValue((int)Math.Round(value));
        }
    }

    #endregion

    #region Public

    public void InitializeValue(int value)
    {
        animating = false;
        startValue = value;
        targetValue = value;
        SetCurrentValue(value);
    }

    public void ShowNumber(int value)
    {
        InitializeValue(0);
        UpdateValue(value);
    }

    public void UpdateValue(int value)
    {
        // A repeated request for the running target is ignored, so the animation is not restarted
        // from its current midway value.
        if (animating && value == targetValue)
        {
            return;
        }

        if (animationTime <= 0f || value == currentValue)
        {
            InitializeValue(value);
            return;
        }

        // The count starts from the value on display, so retargeting mid-animation continues from
        // there instead of jumping back.
        startValue = currentValue;
        targetValue = value;
        elapsedTime = 0f;
        animating = true;
    }

    #endregion

    #region Privates

    private void SetCurrentValue(int value)
    {
        currentValue = value;

        if (Label != null)
        {
            Label.text = value.ToString(CultureInfo.InvariantCulture);
        }
    }

    #endregion
}
