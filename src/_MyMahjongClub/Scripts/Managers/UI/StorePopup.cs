using UnityEngine;

/// <summary>
/// Coin store popup with six toggles, one per coin pack, each with a price label. Show pauses the
/// game, clears every toggle, fills the prices from PaymentManager and activates the popup.
/// BuyCoins purchases every checked pack, then Hide restores time and deactivates the popup. Show
/// and Hide must be paired, because timeScale stays at zero until Hide runs.
/// </summary>
public class BuyCoinsPopup : MonoBehaviour {

	#region Fields
	[SerializeField]
	protected UIToggle coins1Toggle;
	
	[SerializeField]
	protected UIToggle coins2Toggle;
	
	[SerializeField]
	protected UIToggle coins3Toggle;
	
	[SerializeField]
	protected UIToggle coins4Toggle;
	
	[SerializeField]
	protected UIToggle coins5Toggle;
	
	[SerializeField]
	protected UIToggle coins6Toggle;
	
	[SerializeField]
	protected UILabel coins1Label;
	
	[SerializeField]
	protected UILabel coins2Label;
	
	[SerializeField]
	protected UILabel coins3Label;
	
	[SerializeField]
	protected UILabel coins4Label;
	
	[SerializeField]
	protected UILabel coins5Label;
	
	[SerializeField]
	protected UILabel coins6Label;
	#endregion

	#region Interface
	
	/// <summary>
	/// Restores normal speed, undoing the pause set in Show.
	/// </summary>
	public void Hide()
	{
		Time.timeScale = 1f;
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Toggles are checked one by one, so each checked pack starts its own Purchase call.
	/// </summary>
	public void BuyCoins()
	{
		if (this.coins1Toggle.value) {
			PaymentManager.Instance.Purchase (PaymentManager.COINS_1);
		}
		if (this.coins2Toggle.value) {
			PaymentManager.Instance.Purchase (PaymentManager.COINS_2);
		}
		if (this.coins3Toggle.value) {
			PaymentManager.Instance.Purchase (PaymentManager.COINS_3);
		}
		if (this.coins4Toggle.value) {
			PaymentManager.Instance.Purchase (PaymentManager.COINS_4);
		}
		if (this.coins5Toggle.value) {
			PaymentManager.Instance.Purchase (PaymentManager.COINS_5);
		}
		if (this.coins6Toggle.value) {
			PaymentManager.Instance.Purchase (PaymentManager.COINS_6);
		}
		
		// The popup closes right after the requests are sent; coins arrive later through the
		// PurchasedProduct event.
		this.Hide ();
	}

	public void Show()
	{
		// If billing isn't ready nothing happens, so the game is not paused.
		if(PaymentManager.Instance.IsInited) {
			Time.timeScale = 0f;
			
			// Clearing the toggles means no pack stays selected from a previous visit.
			this.coins1Toggle.value = false;
			this.coins2Toggle.value = false; 
			this.coins3Toggle.value = false; 
			this.coins4Toggle.value = false; 
			this.coins5Toggle.value = false;
			this.coins6Toggle.value = false;
			
			// Prices are read on every Show, so the labels follow the store's current details.
			this.InitializeLabel(PaymentManager.COINS_1, this.coins1Label);
			this.InitializeLabel(PaymentManager.COINS_2, this.coins2Label);
			this.InitializeLabel(PaymentManager.COINS_3, this.coins3Label);
			this.InitializeLabel(PaymentManager.COINS_4, this.coins4Label);
			this.InitializeLabel(PaymentManager.COINS_5, this.coins5Label);
			this.InitializeLabel(PaymentManager.COINS_6, this.coins6Label);
			
			gameObject.SetActive(true);
		}
	}

	#endregion
	#region Private

	/// <summary>
	/// If the SKU has no loaded details, the label is set to an empty string.
	/// </summary>
	private void InitializeLabel(string sku, UILabel label)
	{
		string price = PaymentManager.Instance.GetProductPriceById(sku);
		label.text = price;
	}

	#endregion
}
