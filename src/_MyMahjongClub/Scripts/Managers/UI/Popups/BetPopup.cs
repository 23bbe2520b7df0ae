/*
 * Popup that shows the bet value and its crystal price as ready-made text.
 */
using UnityEngine;

public class BetPopup: Popup {
	
	#region Fields
    [SerializeField]
    protected UILabel betLabel;

    [SerializeField]
    protected UILabel crystalLabel;

	#endregion

	#region Public

    public void Show(string betText, string crystalText) {
        // The popup is shown first, then both labels are filled.
        Show();
        this.betLabel.text = betText;
        this.crystalLabel.text = crystalText;
    }


    #endregion
}
