/*
 * A win popup that opens with a show clip and closes only when its button is pressed. The close
 * plays the hide clip, fades the sound over the same time, deactivates the view and raises
 * OnHided.
 */
using System.Collections;
using UnityEngine;

public class PopupWithButton : AnimatedWinPopup
{
    [SerializeField]
    protected string hideAnimationClipName;

    [SerializeField]
    protected string showAnimationClipName; 

    public void ButtonClick()
    {
        if (IsShown)
        {
            IsShown = false;

            // Stopping coroutines cancels the Wait that Show started before the hide sequence
            // begins.
            StopAllCoroutines();
            StartCoroutine(HideCoroutine());
        }
    }

    public override void Show(int value)
    {
        if (!IsShown)
        {
            IsShown = true;
            view.SetActive(true);

            if (odometer != null)
            {
                odometer.ShowNumber(value);
            }
            MasterAudio.PlaySound(soundKey);
            if (animator != null)
            {
                var time = animator[showAnimationClipName].length;

                animator.Play(showAnimationClipName);
                StartCoroutine(Wait(time));
            }
        }
    }

    /// <summary>
    /// An empty override, so only ButtonClick closes this popup.
    /// </summary>
    protected override void Hide()
    {
    }

    protected IEnumerator HideCoroutine()
    {
        var time = 0f;
        if (animator != null)
        {
            // With no animator, time stays 0, the sound fade takes 0 seconds and the view closes
            // on the next frame.
            time = animator[hideAnimationClipName].length;

            animator.Play(hideAnimationClipName);
        }

        MasterAudio.FadeOutAllOfSound(soundKey, time);

        yield return new WaitForSeconds(time);
        view.SetActive(false);
        OnHided();
    }
}
