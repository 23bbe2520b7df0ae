/*
 * Counts down a whole number of seconds in real time. The sprite's fill drains from 1 to 0, and
 * the label shows the remaining time as minutes:seconds. TimeFinished is raised once the count
 * reaches zero. Each StartTime call starts its own coroutine, and no earlier countdown is stopped.
 */
using System;
using System.Collections;
using UnityEngine;

public class CircleClock : MonoBehaviour
{
    [SerializeField]
    protected UILabel label;

    [SerializeField]
    protected UISprite sprite;

    public event Action TimeFinished;

    public void StartTime(int seconds)
    {
        StartCoroutine(Timer(seconds));
    }

    private void OnTimeFinished()
    {
        var eh = TimeFinished;
        if (eh != null)
        {
            eh();
        }
    }

    private IEnumerator Timer(int seconds)
    {
        var startTime = Time.realtimeSinceStartup;
        var lastRoundDelta = 0;

        UpdateLabel(seconds);

        while (lastRoundDelta < seconds)
        {
            var delta = Time.realtimeSinceStartup - startTime;
            // The fill uses fractional time: with 10 seconds, after 2.5 s the fill is 0.75.
            sprite.fillAmount = 1 - (delta / seconds);

            var roundDelta = (int) delta;
            // The label changes only when a whole second passes; for example, with 10 seconds a
            // delta of 3.2 gives 3 and shows 0:07.
            if (roundDelta - lastRoundDelta > 0)
            {
                lastRoundDelta = roundDelta;
                UpdateLabel(seconds - roundDelta);
            }
            yield return null;
        }

        OnTimeFinished();
    }

    private void UpdateLabel(int seconds)
    {
        var minutes = seconds / 60;
        // For example, 125 seconds gives 2 minutes and 5 seconds, shown as 2:05.
        var resultSeconds = seconds - 60 * minutes;
        var time = string.Format("{0}:{1:00}", minutes, resultSeconds);
        label.text = time;
    }
}
