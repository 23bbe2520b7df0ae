/*
 * A UITweener that rotates its transform about Z only, by linearly interpolating the Euler angle
 * from from to to. Begin obtains the component through UITweener.Begin and starts from the current
 * Z angle. For a zero or negative duration, it applies the end angle at once and disables the
 * tween.
 */
using UnityEngine;

public class TweenRotationZ : UITweener
{
    public float from;

    public float to;

    private Transform mTrans;

    /// <summary>
    /// Direct reference to the transform.
    /// </summary>
    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
    }

    public Quaternion rotation
    {
        get
        {
            return cachedTransform.localRotation;
        }
        set
        {
            cachedTransform.localRotation = value;
        }
    }


    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Lerping the raw angle instead of quaternions lets a target of 720 make two full turns.
        // Going from 350 to 10 turns back 340 degrees rather than forward 20.
        var rot = Mathf.Lerp(from, to, factor);
        cachedTransform.localRotation = Quaternion.Euler(0, 0, rot);
    }

    /// <summary>
    /// Start the tweening operation.
    /// </summary>

    static public TweenRotationZ Begin(GameObject go, float duration, float rot)
    {
        var comp = Begin<TweenRotationZ>(go, duration);
        // eulerAngles.z is reported in the range 0 to 360, so a current angle of -30 is read as
        // 330.
        comp.from = comp.rotation.eulerAngles.z;
        comp.to = rot;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
