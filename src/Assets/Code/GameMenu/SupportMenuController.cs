/*
 * Collects support feedback. Show resets the comment field, and Submit sends the comment with the
 * mail field, then raises Hided so the owning menu can close itself.
 */
using System;
using UnityEngine;

public class SupportMenuController : MonoBehaviour
{
    [SerializeField]
    protected UIInput comments;

    [SerializeField]
    protected UIInput mail;

    public void Show()
    {
        comments.value = comments.defaultText;
    }

    public void SubmitButtonClick()
    {
        try
        {
            EMail.SendSupport(comments.value, mail.value);
        }
        catch
        {
            // Any exception from sending is reported as error event 111, and the panel still
            // closes afterwards.
            SlibBridge.SendEvent(Constants.Errors.E_111, 111);
        }
        OnHided();
    }

    public event Action Hided;

    private void OnHided()
    {
        // The delegate is copied to a local first, so an unsubscribe between the null check and
        // the call can't leave it null.
        var handler = Hided;
        if (handler != null)
            handler();
    }
}
