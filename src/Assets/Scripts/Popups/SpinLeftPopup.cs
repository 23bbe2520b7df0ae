/*
 * On show, hides first if already open so the tweens replay, then shows the free-spin count as
 * invariant text.
 */
using System.Globalization;
using UnityEngine;

public class SpinLeftPopup : Popup
{
	[SerializeField] protected UILabel label;

	public override void Show()
	{
		if (IsShowing)
		{
			Hide();
		}

		base.Show();

		var spinLeft = GameContext.GameLogic.FreeSpinsCount;
		label.text = spinLeft.ToString(CultureInfo.InvariantCulture);
	}
}
