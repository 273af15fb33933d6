// Stand-ins for the ad, analytics, push and billing plugins: each logs what it was asked and reaches
// no service. Billing answers unpaid; only a test's own call to SetPaid buys anything.
using UnityEngine;

public class GoogleAnalytics
{
    public static readonly GoogleAnalytics Instance = new GoogleAnalytics();

    public void LogScreen(string screen) { Engine.Log("analytics screen " + screen); }
}

public class AdmobAd
{
    public enum AdLayout { Top_Right, Bottom_Centered }
}

public class ManagerGoogle
{
    public static readonly ManagerGoogle Instance = new ManagerGoogle();

    public void ShowFullscreenBanner() { Engine.Log("ads interstitial"); }
    public void RepositionBanner(AdmobAd.AdLayout layout) { Engine.Log("ads banner " + layout); }
}

public class AdmobManager
{
    public static readonly AdmobManager Instance = new AdmobManager();

    public bool isAdvertsDisabled;
}

public class PsvPushService
{
    public static readonly PsvPushService Instance = new PsvPushService();

    public void PSInit(string icon, string title, string text) { Engine.Log("push init " + icon + " \"" + title + "\""); }
}

public class BillingManager
{
    public static readonly BillingManager Instance = new BillingManager();

    public void Purchase(string sku) { Engine.Log("billing purchase " + sku + ": not paid"); }

    // For tests only: what the plugin's purchase callback does once a payment went through.
    public void SetPaid(string sku)
    {
        Engine.Log("billing paid " + sku);
        AdmobManager.Instance.isAdvertsDisabled = true;
        foreach (var go in Engine.ml_Objects.ToArray())
            if (go.activeInHierarchy) go.transform.SendMessage("DisablePurchaseButton");
    }
}
