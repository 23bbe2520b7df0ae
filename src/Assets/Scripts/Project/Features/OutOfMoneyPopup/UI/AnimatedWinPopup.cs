/*
 * Shows a win splash by activating the view, showing the value on the odometer if one is set, and
 * playing the sound. When an animation is set, it plays and the splash hides itself after the
 * clip's length. Hide deactivates the view, raises Hided and fades the sound out over half a
 * second. IsShown guards both methods, so a repeated Show or Hide does nothing.
 */
using System;
using System.Collections;
using UnityEngine;

public class AnimatedWinPopup : MonoBehaviour
{
    [SerializeField]
    protected Animation animator;

    [SerializeField]
    protected Odometer odometer;

    [SerializeField]
    protected string soundKey;

    [SerializeField]
    protected GameObject view;

    public event Action Hided;

    public bool IsShown { get; set; }

    protected virtual void Hide()
    {
        if (IsShown)
        {
            IsShown = false;
            view.SetActive(false);
            OnHided();
            MasterAudio.FadeOutAllOfSound(soundKey, 0.5f);
        }
    }

    public virtual void Show(int value)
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
            // Without an animation, nothing here schedules Hide, and the splash stays shown.
            if (animator != null)
            {
                var time = animator.clip.length;

                animator.Play();
                StartCoroutine(Wait(time));
            }
        }
    }

    protected void OnHided()
    {
        var eh = Hided;
        if (eh != null)
        {
            eh();
        }
    }

    protected IEnumerator Wait(float time)
    {
        yield return new WaitForSeconds(time);
        Hide();
    }
}
