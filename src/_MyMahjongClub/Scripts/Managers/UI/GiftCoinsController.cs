/*
 * Switches the gift button between a coins icon and a clock icon and handles its click. Update
 * polls Coins each frame and redraws only when gift availability changes.
 */
using UnityEngine;

public class GiftCoinsController : MonoBehaviour {

	#region Fields
	[SerializeField]
	protected UISprite clockSprite;

	[SerializeField]
	protected UISprite coinsSprite;

	[SerializeField]
	protected GiftCoinsPopup giftPopup;

	[SerializeField]
	protected CoinsController coinsController;
	/// <summary>
	/// The coins logic.
	/// Not owner.
	/// </summary>
	private Coins coins;

	/// <summary>
	/// Last value drawn, compared each frame so the sprites are not reset every Update.
	/// </summary>
	private bool lastIsGiftCoins;
	#endregion

	#region Unity
	protected void Update()
	{
		if (this.coins != null) {
			if (this.coins.IsGiftCoins != this.lastIsGiftCoins) {
				this.lastIsGiftCoins = this.coins.IsGiftCoins;
				this.SetGiftSprite();
			}
		}
	}
	#endregion

	#region Public
	public void Initialize(Coins coinsLogic)
	{
		this.coins = coinsLogic;
		// Draws the state at once instead of waiting for Update, since lastIsGiftCoins may already
		// match.
		this.SetGiftSprite();
	}

	public void OnGiftCoinsButtonClick()
	{
        // If a gift is ready it is taken, animated and its amount shown; otherwise the popup shows
        // the countdown.
        if (this.coins.IsGiftCoins) {
            var coinsCount = this.coins.TakeGiftCoins();
            this.coinsController.ShowAddCoinsAnimation();
            this.giftPopup.ShowGiftCoins(coinsCount);
		} else {
			this.giftPopup.ShowTimer(this.coins);
		}
	}
	#endregion

	#region Privates
	private void SetGiftSprite ()
	{
		coinsSprite.enabled = coins.IsGiftCoins;
		clockSprite.enabled = !coins.IsGiftCoins;
	}
#endregion
}
