/*
 * Rating prompt that slides from startPosition to endPosition over one second. A good answer opens
 * the rate-us popup and hides this one. A bad answer swaps the rating view for the what-to-change
 * view, whose input text is mailed before hiding. IsShown also counts the rate-us popup.
 */
using UnityEngine;

public class RatePopup : MonoBehaviour
{
    [SerializeField] protected Vector3 endPosition;
    [SerializeField] protected UIInput input;
    [SerializeField] protected GameObject rate;
    [SerializeField] protected RateUsPopup rateUsPopup;
    [SerializeField] protected Vector3 startPosition;
    [SerializeField] protected GameObject whatChange;
    private Transform cachedTransform;
    private bool isShowing;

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

    public bool IsShown
    {
        get { return isShowing || rateUsPopup.IsShowing; }
    }

    public void BadAnswer()
    {
        rate.SetActive(false);
        whatChange.SetActive(true);
    }

    public void GoodAnswer()
    {
        rateUsPopup.Show();

        Hide();
    }

    public void No()
    {
        Hide();
    }

    public void SendFromInput()
    {
        SendMail(input.value);
    }

    public void Show()
    {
        isShowing = true;

        gameObject.SetActive(true);
        // Resetting the position first makes each Show replay the slide from the start.
        CachedTransform.localPosition = startPosition;

        var tween = TweenPosition.Begin(gameObject, 1f, endPosition);
        // With ignoreTimeScale false, the slide follows Time.timeScale and halts when it is 0.
        tween.ignoreTimeScale = false;
    }

    private void Hide()
    {
        isShowing = false;

        gameObject.SetActive(false);
    }

    private void SendMail(string message)
    {
        try
        {
            // Hide is in finally, so the popup closes even when sending throws, and the exception
            // still propagates.
            EMail.Send(message);
        }
        finally
        {
            Hide();
        }
    }
}
