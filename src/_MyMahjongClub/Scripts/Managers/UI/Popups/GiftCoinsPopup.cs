/*
 * Popup that shows either a gift amount or a live countdown to the next gift, using the same label
 * for both.
 */
using System.Globalization;
using UnityEngine;

public class GiftCoinsPopup: Popup
{	
	/// <summary>
	/// Time keeps refreshing the countdown each frame; Gift shows a fixed amount.
	/// </summary>
	enum Mode
	{
		Time,
		Gift
	}

	#region Fields
	[SerializeField]
	protected UILabel timeLabel;

	/// <summary>
	/// The coins logic.
	/// Not owner.
	/// </summary>
	private Coins coins;
	private Mode currentMode;
	private int lastSeconds = 0;
	#endregion

	#region Unity
	protected override void Update ()
	{
		base.Update ();
		// Only in Time mode is coins read; ShowTimer sets it before this branch can run.
		if (IsShowing && currentMode == Mode.Time)
		{
			// The label is rewritten only when the remaining seconds change.
			if (lastSeconds != coins.GiftTime)
			{
				UpdateTimeLabel ();
				lastSeconds = coins.GiftTime;
			}
		}
	}
	#endregion


	#region Public
	public void ShowGiftCoins(int giftValue)
	{
		Show ();
		this.currentMode = Mode.Gift;
		// Gift mode puts the coin amount into timeLabel.
		timeLabel.text = giftValue.ToString (CultureInfo.InvariantCulture);
	}

	public void ShowTimer (Coins coinsLogic)
	{
		Show ();
		this.currentMode = Mode.Time;
		coins = coinsLogic;
		UpdateTimeLabel ();
	}

	#endregion

	#region Privates
	private void UpdateTimeLabel ()
	{
		timeLabel.text = coins.GiftTimeString;
	}
	#endregion
}
