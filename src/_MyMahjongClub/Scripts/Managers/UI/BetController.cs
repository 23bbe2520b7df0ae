/*
 * Shows the current bet on a label and lets the player step it up or down through the Bet logic.
 * Initialize must run before UpdateView or the click handlers, because they all read the bet
 * field.
 */
using System.Globalization;
using UnityEngine;

public class BetController: MonoBehaviour {
	#region Fields
	[SerializeField]
	protected UILabel betLabel;

	#endregion
    private Bet bet;

	#region Public

	public void Initialize(Bet betLogic) {
	    bet = betLogic;
		UpdateValue(bet.Value, false);
	}

	public void UpdateView() {
		UpdateValue(bet.Value, false);
	}
	#endregion

    #region Private

    /// <summary>
    /// Invariant culture keeps the number format the same on every device locale.
    /// </summary>
    private void UpdateValue(int value, bool showPopup) {
        string text = value.ToString(CultureInfo.InvariantCulture);
        this.betLabel.text = text;
        if (showPopup) {
            // The popup shows both the bet and its crystal price.
            string crystalText = this.bet.CrystalPrice.ToString(CultureInfo.InvariantCulture);
            PopupsManager.Instance.betPopup.Show(text, crystalText);
        }

    }

	#endregion

	#region GUI event handlers

	protected void NextBet_Click() {
	    if (this.bet.IsAllowNextBetLevel) {
	       this.bet.SetNextLevel();
	    }

	    // The popup is shown even when no level change was allowed, so the player still sees the
	    // current bet.
	    this.UpdateValue(this.bet.Value, true);
	}

	protected void PrevBet_Click() {
	    if (this.bet.IsAllowPrevBetLevel) {
	        this.bet.SetPrevLevel();
	    }

	    this.UpdateValue(this.bet.Value, true);
	}

	#endregion
}
