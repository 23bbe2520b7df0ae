using System;
using UnityEngine;

/// <summary>
/// Popup with "tweeners"
/// </summary>
public class Popup : MonoBehaviour 
{
	/// <summary>
	/// Popup will close automatically after this time
	/// </summary>
	[SerializeField] protected float showTime;
	/// <summary>
	/// Objects with tweeners that will be enabled when popup shows
	/// </summary>
	[SerializeField] protected UITweener[] tweens;
	/// <summary>
	/// Root object
	/// </summary>
	[SerializeField] protected GameObject view;

	/// <summary>
	/// Flag for reversing tween effect when hideing popup
	/// </summary>
	[SerializeField] protected bool reverseTweenOnHide = true;

    /// <summary>
    /// Fires when the popup has finished hiding
    /// </summary>
    public event Action Hided;

	public bool IsShowing { get; private set; }

	float startTime;

	protected virtual void Start () 
	{
		// add this callback to every tween listener
		var eventDelegate = new EventDelegate(OnTweenFinish);
		foreach (var tween in tweens) 
		{
            tween.onFinished.Clear();
			tween.onFinished.Add (eventDelegate);
		}
	}

	protected virtual void Update()
	{
		if (IsShowing && showTime > 0 && Time.time - startTime > showTime)
		{
			Hide ();
		}
	}

	/// <summary>
	/// Called by UITweener
	/// </summary>
	public virtual void OnTweenFinish()
	{
		// if tween finished working and popup in hiddin state
		// disable view
		if (!IsShowing)
		{
			view.SetActive(false);
            OnHided();
		}
	}

	public virtual void Show ()
	{
		if (!IsShowing)
		{
			IsShowing = true;

			view.SetActive(true);
			
			// start uitween objects
			foreach (var uiTween in tweens)
			{
				uiTween.Reset();
				uiTween.Play (true);
			}
		}

		startTime = Time.time;
	}

	protected virtual void Hide ()
	{
		if (IsShowing)
		{
			IsShowing = false;

			// there may be popup without tweens that still need to be hided
			if (tweens.Length != 0 && reverseTweenOnHide)
			{
	            foreach (UITweener tween in tweens)
				{
					tween.Play (false);
				}
			}
			else
			{
				OnTweenFinish();
			}
		}
	}

    protected virtual void OnHided()
    {
        if (Hided != null)
        {
            Hided();
        }
    }
}
