/*
 * Tweens a Line's Progress from its current value to a target through UITweener. A zero or
 * negative duration sets the target at once and disables the tween.
 */
using UnityEngine;

public class TweenLineProgress : UITweener
{
    private float from;
    public Line line;
    private float to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Linear blend: going from 0.2 to 1, a factor of 0.5 gives 0.6.
        line.Progress = (from * (1f - factor)) + (to * factor);
    }

    static public TweenLineProgress Begin(Line line,  float duration, float progress)
    {
        var comp = UITweener.Begin<TweenLineProgress>(line.gameObject, duration);
        comp.line = line;
        comp.from = line.Progress;
        comp.to = progress;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
