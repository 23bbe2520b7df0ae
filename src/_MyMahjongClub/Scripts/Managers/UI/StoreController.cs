/*
 * Opens the coin store from its button or the out-of-coins popup and adds coins when a purchase
 * completes.
 */
using UnityEngine;

public class BuyCoinsController : MonoBehaviour {

	#region Fields
	[SerializeField]
	protected CoinsController coinsController;

	[SerializeField]
    protected UIButton buyCoinsButton;
	#endregion
	
	#region Unity
	protected void Start()
	{
		GameObjectUtility.SetEventDelegate(this.buyCoinsButton, this.ShowPopup);

		// These subscriptions are removed in OnDestroy, so singletons that outlive this object
		// don't call back into it.
		PaymentManager.Instance.PurchasedProduct += this.PaymentManager_PurchasedProduct;
		PopupsManager.Instance.outOfCoinsPopup.BuyCoinsButtonClick += this.OutOfCoinsPopup_BuyCoinsButtonClick;;
	}

	
	private void OutOfCoinsPopup_BuyCoinsButtonClick ()
	{
		ShowPopup();
	}

	protected void OnDestroy()
	{
		PaymentManager.Instance.PurchasedProduct -= this.PaymentManager_PurchasedProduct;
		PopupsManager.Instance.outOfCoinsPopup.BuyCoinsButtonClick -= this.OutOfCoinsPopup_BuyCoinsButtonClick;
	}
	#endregion

	#region Privates
	/// <summary>
	/// An unknown SKU gives 0, so an unrecognised purchase adds no coins.
	/// </summary>
	private int GetCoinsBySKU(string sku)
	{
		if (sku == PaymentManager.COINS_1)
			return 3450;
		if (sku == PaymentManager.COINS_2)
			return 25000;
		if (sku == PaymentManager.COINS_3)
			return 104000;
		if (sku == PaymentManager.COINS_4)
			return 374000;
		if (sku == PaymentManager.COINS_5)
			return 720000;
		if (sku == PaymentManager.COINS_6)
			return 2000000;

		return 0;
	}

	private void PaymentManager_PurchasedProduct(object sender, PaymentManager.PurchasedProductEventArgs e)
	{
		string sku = e.SKU;
		// Runs after PaymentManager has consumed the purchase.
		this.coinsController.AddCoins(this.GetCoinsBySKU(sku));
	}

	private void ShowPopup()
	{
		// Until billing setup finishes, clicks do nothing.
		if(PaymentManager.Instance.IsInited) {
			PopupsManager.Instance.buyCoinsPopup.Show();
		}
	}

	#endregion

	#region Public
	public void ShowOutOfCoinsPopup()
	{
		PopupsManager.Instance.outOfCoinsPopup.Show(0);
	}
	#endregion
}
