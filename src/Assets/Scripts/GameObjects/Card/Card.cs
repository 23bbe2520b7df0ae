/*
 * A pooled card object that Use activates and marks taken, and Free stops, hides and marks free
 * again. The Animated flag switches a pulsing scale tween and an optional particle effect on or
 * off.
 */
using UnityEngine;

public class Card : MonoBehaviour, IPoolable
{
    [SerializeField] protected ParticleSystem particle;

    private bool animated;
    private Transform cachedTransform;
    private TweenScale tween;

    public bool Animated
    {
        get { return animated; }
        set
        {
            // Only a real change starts or stops the animation, so setting the same value again
            // does not restart the tween.
            if (animated != value)
            {
                animated = value;

                if (animated)
                {
                    StartAnimation();
                }
                else
                {
                    StopAnimation();
                }
            }
        }
    }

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

    /// <summary>
    /// Gets a value indicating whether this instance is free to use.
    /// </summary>
    /// <value><c>true</c> if this instance is free to use; otherwise, <c>false</c>.</value>
    public bool FreeToUse { get; private set; }

    public GameObject Prefab { get; set; }

    /// <summary>
    /// Use card
    /// </summary>
    public virtual void Use()
    {
        gameObject.SetActive(true);
        FreeToUse = false;
    }

    public void Free()
    {
        // The field is cleared directly instead of through Animated, so StopAnimation runs even
        // when the flag was already false.
        animated = false;
        StopAnimation();
        gameObject.SetActive(false);
        FreeToUse = true;
    }

    private void StartAnimation()
    {
        // Tweens to 1.15 times normal scale over 0.5 seconds, and PingPong makes it swing back and
        // forth until disabled.
        tween = TweenScale.Begin(gameObject, 0.5f, Vector3.one*1.15f);
        tween.style = UITweener.Style.PingPong;
        tween.ignoreTimeScale = false;

        if (particle != null)
        {
            particle.Play(true);
        }
    }

    protected void StopAnimation()
    {
        if (tween != null)
        {
            tween.enabled = false;
            // Disabling alone would leave the card at whatever scale the tween had reached, so the
            // scale is set back to one.
            tween.cachedTransform.localScale = Vector3.one;
        }

        if (particle != null)
        {
            particle.Stop(true);
        }
    }
}
