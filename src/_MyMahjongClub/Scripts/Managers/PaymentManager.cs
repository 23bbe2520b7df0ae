/*
 * Sells six coin packs through Google Play billing and reports each finished sale to listeners.
 * Setup is a chain of callbacks: Awake registers the six SKUs and listeners and starts the store
 * connection. A successful connection requests product details, and successful details set
 * IsInited. A sale runs Purchase, then consume, then the PurchasedProduct event, so coins are
 * granted only after the product is consumed. Each failure along either chain is reported through
 * SlibBridge.SendEvent with its own code instead of being thrown.
 */
using System;
using UnityEngine;

public class PaymentManager: BaseGenericSingleton<PaymentManager> {

	#region mebers
	/// <summary>
	/// SKU strings registered with billing; BuyCoinsController maps these same values to coin
	/// amounts.
	/// </summary>
	public const string COINS_1 = "coins_1";
	public const string COINS_2 = "coins_2";
	public const string COINS_3 = "coins_3";
	public const string COINS_4 = "coins_4";
	public const string COINS_5 = "coins_5";
	public const string COINS_6 = "coins_6";
	#endregion

	#region Unity

	/// <summary>
	/// The editor has no billing service, so the store UI is unlocked there without waiting for the
	/// setup callbacks.
	/// </summary>
	protected void Start() {
		if(Application.isEditor) {
			IsInited = true;
		}
	}

	#endregion

	#region overrided
	protected override void UniqueAwake() {
		base.UniqueAwake();
		// Any exception from setup is reported and swallowed, which leaves IsInited false on
		// device, so the store popup never opens.
		try {
			Init();
		}
		catch {
            SlibBridge.SendEvent("Error during payment manager initialization", 104L);
		}
	}
	#endregion

	#region Public
	/// <summary>
	/// Gates the store UI; becomes true only after both the billing connection and the product
	/// detail request succeed, or at Start in the editor.
	/// </summary>
	public bool IsInited {
		get;
		private set;
	}

	/// <summary>
	/// Returns the store's formatted price, or an empty string when the SKU has no loaded details,
	/// so a label simply shows nothing.
	/// </summary>
	public string GetProductPriceById(string sku) {
		GoogleProductTemplate product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails(sku);
		if(product != null) {
			return product.price;
		}
		return string.Empty;
	}

	/// <summary>
	/// Raised from OnProductConsumed with the SKU of the consumed purchase.
	/// </summary>
	public event EventHandler<PurchasedProductEventArgs> PurchasedProduct;

	private void OnPurchasedProduct(string id) {
		var handler = PurchasedProduct;
		if(handler != null) {
			handler(this, new PurchasedProductEventArgs(id));
		}
	}

    public class PurchasedProductEventArgs: EventArgs {

		public PurchasedProductEventArgs(string sku) {
			SKU = sku;
		}

		public string SKU {
			get;
			private set;
		}
    }
    
	/// <summary>
	/// Only starts the purchase; the result arrives later through OnProductPurchased.
	/// </summary>
	public void Purchase(string sku) {
		AndroidInAppPurchaseManager.instance.purchase(sku);
	}
	#endregion

	#region Privates
	private void AddProducts() {
		AndroidInAppPurchaseManager.instance.addProduct(COINS_1);
		AndroidInAppPurchaseManager.instance.addProduct(COINS_2);
		AndroidInAppPurchaseManager.instance.addProduct(COINS_3);
		AndroidInAppPurchaseManager.instance.addProduct(COINS_4);
		AndroidInAppPurchaseManager.instance.addProduct(COINS_5);
		AndroidInAppPurchaseManager.instance.addProduct(COINS_6);
	}

	private void Init() {
		AddProducts();

		// Listeners must exist before loadStore so the setup result is not missed.
		AndroidInAppPurchaseManager.instance.addEventListener("on_product_purchased", this.OnProductPurchased);
		AndroidInAppPurchaseManager.instance.addEventListener("on_product_consumed", this.OnProductConsumed);
		AndroidInAppPurchaseManager.instance.addEventListener("on_billing_setup_finished", this.OnBillingConnected);
		AndroidInAppPurchaseManager.instance.loadStore(Configuration.Instance.androidBase64EncodedPublicKey);
	}

	private void OnBillingConnected(CEvent e) {
		BillingResult result = e.data as BillingResult;
		// Setup is a one-shot step, so its listener is removed before the result is checked.
		AndroidInAppPurchaseManager.instance.removeEventListener("on_billing_setup_finished", this.OnBillingConnected);
		
		if(result != null && result.isSuccess) {
			AndroidInAppPurchaseManager.instance.addEventListener("on_retrieve_produc_finished", this.OnRetriveProductsFinised);
			AndroidInAppPurchaseManager.instance.retrieveProducDetails();
		} else {
            SlibBridge.SendEvent("Error during billing connection", 105L);
		}
	}

	private void OnProductConsumed(CEvent e) {
		BillingResult result = e.data as BillingResult;

		if(result != null && result.isSuccess) {
			var handler = PurchasedProduct;
			if(handler != null) {
				handler(this, new PurchasedProductEventArgs(result.purchase.SKU));
			}
		} else {
            SlibBridge.SendEvent("Failed to consume product", 106L);
		}
	}

	private void OnProductPurchased(CEvent e) {
		BillingResult result = e.data as BillingResult;

		if(result != null && result.isSuccess) {
			// Consuming right after a successful purchase lets the same coin pack be bought again.
			AndroidInAppPurchaseManager.instance.consume(result.purchase.SKU);
		} else {
            SlibBridge.SendEvent("Failed to purchase product", 107L);
		}
    }

	/// <summary>
	/// Last step of setup; only a successful detail load sets IsInited.
	/// </summary>
	private void OnRetriveProductsFinised(CEvent e) {
		BillingResult result = e.data as BillingResult;
		AndroidInAppPurchaseManager.instance.removeEventListener("on_retrieve_produc_finished", this.OnRetriveProductsFinised);
		if(result != null && result.isSuccess) {
			IsInited = true;
		} else {
            SlibBridge.SendEvent("Failed to retrieve products", 108L);
		}
	}

	#endregion
}
