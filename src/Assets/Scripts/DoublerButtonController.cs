/*
 * Drives a pulsing button. While enabled, it scales between normal size and 1.1 times normal and
 * tints its first child label with the button's default color. While disabled, it resets the
 * scale, stops the pulse and uses the disabled color. Clicks are forwarded to the Click event.
 */
using System;
using UnityEngine;

public class DoublerButtonController : MonoBehaviour
{
    #region Fields

    private UIButton button;
    private Transform cachedTransform;

    private UILabel label;
    private TweenScale tween;

    private bool isEnabled = true;
    #endregion

    #region Properties

    public event Action Click;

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

    public bool IsEnabled
    {
        get { return isEnabled; }

        // This can be set before Start, when the button has not been found yet, so only the tweens
        // apply and Start applies the state again.
        set
        {
            isEnabled = value;
            Enable(isEnabled);
        }
    }

    #endregion
    protected void Start()
    {
        // Passing true includes inactive children, and only the first label found is tinted.
        var labels = GetComponentsInChildren<UILabel>(true);

        if (labels != null && labels.Length > 0)
        {
            label = labels[0];
        }

        button = GetComponent<UIButton>();

        GameObjectUtility.SetEventDelegate(button, OnButtonClick);

        Enable(IsEnabled);
    }

    protected void OnButtonClick()
    { 
        if (Click != null)
        {
            Click();
        }
        Debug.Log("Click");
    }

    private void Enable(bool enable)
    {
        if (button != null)
        {
            button.isEnabled = enable;
        }

        if (enable)
        {
            // One-second ping-pong scale toward 1.1 times normal size.
            tween = TweenScale.Begin(gameObject, 1f, Vector3.one*1.1f);

            tween.style = UITweener.Style.PingPong;

            if (label != null && button != null)
            {
                TweenColor.Begin(label.gameObject, 0.15f, button.defaultColor);
            }
        }
        else
        {
            if (label != null && button != null)
            {
                TweenColor.Begin(label.gameObject, 0.15f, button.disabledColor);
            }

            // The scale is reset here because disabling the tween alone leaves the object at
            // whatever scale it had reached.
            CachedTransform.localScale = Vector3.one;

            if (tween != null)
            {
                tween.enabled = false;
            }
        }
    }
}
