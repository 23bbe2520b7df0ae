// Stand-in for NGUI's UITweener and its TweenPosition, TweenScale, TweenColor and TweenRotation: a behaviour that moves a value from 'from' to 'to' over 'duration' seconds in its Update (scaled time unless ignoreTimeScale, which is the default), eased by 'method', once or ping-ponging by 'style'; a Once tween that reaches its end disables itself and then runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut
    }

    /// <summary>
    /// NGUI's Style also has Loop, which this stub lacks.
    /// </summary>
    public enum Style
    {
        Once,
        PingPong
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float factor;
    private float amountPerDelta = 1f;

    private float AmountPerDelta
    {
        get
        {
            var sign = amountPerDelta < 0f ? -1f : 1f;
            return duration > 0f ? sign / duration : sign * 1000f;
        }
    }

    /// <summary>
    /// Unlike NGUI, this stub has no start delay, so the tween moves from its first Update.
    /// </summary>
    protected void Update()
    {
        var delta = ignoreTimeScale ? Engine.unscaledDeltaTime : Time.deltaTime;
        amountPerDelta = AmountPerDelta;
        factor += amountPerDelta * delta;
        if (style == Style.PingPong)
        {
            if (factor > 1f)
            {
                factor = 1f - (factor - (float)System.Math.Floor(factor));
                amountPerDelta = -amountPerDelta;
            }
            else if (factor < 0f)
            {
                factor = -factor;
                factor -= (float)System.Math.Floor(factor);
                amountPerDelta = -amountPerDelta;
            }
        }
        if (style == Style.Once && (duration <= 0f || factor > 1f || factor < 0f))
        {
            factor = Mathf.Clamp01(factor);
            Sample(factor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(factor, false);
        }
    }

    /// <summary>Applies the value at this factor (eased by method).</summary>
    public void Sample(float factor, bool isFinished)
    {
        var value = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn:
                value = 1f - (float)System.Math.Sin(0.5 * System.Math.PI * (1f - value));
                break;
            case Method.EaseOut:
                value = (float)System.Math.Sin(0.5 * System.Math.PI * value);
                break;
            case Method.EaseInOut:
                value = value - (float)(System.Math.Sin(value * 2.0 * System.Math.PI) / (2.0 * System.Math.PI));
                break;
        }
        // NGUI passes the eased value through the tween's animationCurve before OnUpdate. This
        // stub has no curve.
        OnUpdate(value, isFinished);
    }

    /// <summary>Plays towards 'to' (forward) or back towards 'from'.</summary>
    public void Play(bool forward)
    {
        amountPerDelta = Mathf.Abs(AmountPerDelta) * (forward ? 1f : -1f);
        // NGUI's Play also runs Update straight away, so the first step lands during the call.
        // Here nothing moves until the next Update.
        enabled = true;
    }

    /// <summary>Back to the beginning ('from').</summary>
    public void Reset()
    {
        factor = 0f;
        Sample(factor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>A tween with no duration ends as soon as it begins.</summary>
    protected void EndIfInstant()
    {
        if (duration <= 0f)
        {
            Sample(1f, true);
            enabled = false;
        }
    }

    /// <summary>Gets or adds the tween on the object and starts it from its beginning (style Once, method Linear).</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        var comp = go.GetComponent<T>() ?? go.AddComponent<T>();
        comp.duration = duration;
        comp.factor = 0f;
        comp.amountPerDelta = 1f;
        comp.style = Style.Once;
        comp.method = Method.Linear;
        comp.enabled = true;
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        var comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        comp.EndIfInstant();
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public Vector3 value
    {
        get { return cachedTransform.localScale; }
        set { cachedTransform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        var comp = Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        comp.EndIfInstant();
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    /// <summary>The color of the object's widget.</summary>
    public Color value
    {
        // Only a UIWidget is read, and an object without one reads as white. NGUI's TweenColor
        // also drives a Light, a material or a SpriteRenderer.
        get
        {
            var widget = GetComponent<UIWidget>();
            return widget != null ? widget.color : Color.white;
        }
        set
        {
            var widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.color = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        var comp = Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        comp.EndIfInstant();
        return comp;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Euler(
            Mathf.Lerp(from.x, to.x, factor),
            Mathf.Lerp(from.y, to.y, factor),
            Mathf.Lerp(from.z, to.z, factor));
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        var comp = Begin<TweenRotation>(go, duration);
        comp.from = comp.value.eulerAngles;
        comp.to = rot.eulerAngles;
        comp.EndIfInstant();
        return comp;
    }
}
