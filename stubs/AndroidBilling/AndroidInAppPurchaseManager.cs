// Stand-in for the Android In-App Billing plug-in (AndroidInAppPurchaseManager, CEvent, BillingResult, GoogleProductTemplate, GooglePurchaseTemplate, AndroidInventory): there is no Google Play here. Setting up and product details succeed, with prices from products.txt (lines "sku=price", beside the program); a purchase answers UNPAID (a failed result) unless a test sets AndroidInAppPurchaseManager.AnswerPaidForTests = true.
//
// Events, as the callers name them: "on_billing_setup_finished" (loadStore), "on_retrieve_produc_finished"
// (retrieveProducDetails), "on_product_purchased" (purchase), "on_product_consumed" (consume); each is sent
// (synchronously) with a CEvent whose data is a BillingResult.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CEvent
{
    public CEvent(object data)
    {
        this.data = data;
    }

    public object data { get; private set; }
}

public class GoogleProductTemplate
{
    public string SKU { get; set; }

    public string price { get; set; }
}

public class GooglePurchaseTemplate
{
    public string SKU { get; set; }
}

public class BillingResult
{
    public BillingResult(bool isSuccess, GooglePurchaseTemplate purchase)
    {
        this.isSuccess = isSuccess;
        this.purchase = purchase;
    }

    public bool isSuccess { get; private set; }

    public GooglePurchaseTemplate purchase { get; private set; }
}

public class AndroidInventory
{
    private readonly Dictionary<string, GoogleProductTemplate> products = new Dictionary<string, GoogleProductTemplate>();

    /// <summary>The product's details once retrieveProducDetails has run, else null.</summary>
    public GoogleProductTemplate GetProductDetails(string SKU)
    {
        GoogleProductTemplate product;
        return SKU != null && products.TryGetValue(SKU, out product) ? product : null;
    }

    internal void Add(GoogleProductTemplate product)
    {
        products[product.SKU] = product;
    }
}

public class AndroidInAppPurchaseManager
{
    private static AndroidInAppPurchaseManager instanceValue;

    private readonly Dictionary<string, List<Action<CEvent>>> listeners = new Dictionary<string, List<Action<CEvent>>>();
    private readonly List<string> skus = new List<string>();
    private bool connected;

    /// <summary>False unless a test sets it: then a purchase answers paid. Engine.Reset() sets it back to false.</summary>
    public static bool AnswerPaidForTests { get; set; }

    public static AndroidInAppPurchaseManager instance
    {
        get
        {
            if (instanceValue == null)
            {
                instanceValue = new AndroidInAppPurchaseManager();
            }
            return instanceValue;
        }
    }

    public AndroidInventory inventory { get; private set; }

    private AndroidInAppPurchaseManager()
    {
        inventory = new AndroidInventory();
    }

    internal static void ResetState()
    {
        instanceValue = null;
        AnswerPaidForTests = false;
    }

    public void addEventListener(string eventName, Action<CEvent> handler)
    {
        List<Action<CEvent>> list;
        if (!listeners.TryGetValue(eventName, out list))
        {
            list = new List<Action<CEvent>>();
            listeners[eventName] = list;
        }
        list.Add(handler);
    }

    public void removeEventListener(string eventName, Action<CEvent> handler)
    {
        List<Action<CEvent>> list;
        if (listeners.TryGetValue(eventName, out list))
        {
            list.Remove(handler);
        }
    }

    public void addProduct(string SKU)
    {
        if (!skus.Contains(SKU))
        {
            skus.Add(SKU);
        }
    }

    public void loadStore(string base64EncodedPublicKey)
    {
        // The key is ignored and nothing is contacted here. The plug-in instead connects to Google
        // Play's billing service and reports setup asynchronously.
        connected = true;
        Dispatch("on_billing_setup_finished", new BillingResult(true, null));
    }

    public void retrieveProducDetails()
    {
        if (!connected)
        {
            Dispatch("on_retrieve_produc_finished", new BillingResult(false, null));
            return;
        }
        var prices = ReadPrices();
        foreach (var sku in skus)
        {
            string price;
            inventory.Add(new GoogleProductTemplate { SKU = sku, price = prices.TryGetValue(sku, out price) ? price : string.Empty });
        }
        Dispatch("on_retrieve_produc_finished", new BillingResult(true, null));
    }

    /// <summary>Answers "on_product_purchased": unpaid (failure) unless AnswerPaidForTests.</summary>
    public void purchase(string SKU)
    {
        Debug.Log("Billing: purchase " + SKU + (AnswerPaidForTests ? " (paid, test)" : " (unpaid)"));
        Dispatch("on_product_purchased", new BillingResult(AnswerPaidForTests, new GooglePurchaseTemplate { SKU = SKU }));
    }

    public void consume(string SKU)
    {
        // This succeeds for any SKU, even one never bought, whereas Google Play refuses to consume
        // an item the user does not own.
        Dispatch("on_product_consumed", new BillingResult(true, new GooglePurchaseTemplate { SKU = SKU }));
    }

    private void Dispatch(string eventName, BillingResult result)
    {
        List<Action<CEvent>> list;
        if (!listeners.TryGetValue(eventName, out list))
        {
            return;
        }
        var e = new CEvent(result);
        foreach (var handler in list.ToArray())
        {
            if (list.Contains(handler))
            {
                handler(e);
            }
        }
    }

    private static Dictionary<string, string> ReadPrices()
    {
        var prices = new Dictionary<string, string>();
        foreach (var folder in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(typeof(AndroidInAppPurchaseManager).Assembly.Location) })
        {
            var file = string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, "products.txt");
            if (file == null || !File.Exists(file))
            {
                continue;
            }
            foreach (var line in File.ReadAllLines(file))
            {
                var at = line.IndexOf('=');
                if (at > 0 && !line.TrimStart().StartsWith("#", StringComparison.Ordinal))
                {
                    prices[line.Substring(0, at).Trim()] = line.Substring(at + 1).Trim();
                }
            }
            break;
        }
        return prices;
    }
}
