// Stand-ins for the mobile services plug-in: ads (UM_AdManager), leaderboards (UM_GameServiceManager),
// the app store's billing (UM_InAppPurchaseManager, which answers unpaid), sharing (UM_ShareUtility)
// and its singleton base (SA_Singleton<T>). They print what they would show; nothing leaves the machine.
using System;
using System.Collections.Generic;

public class SA_Singleton<T> where T : class, new()
{
    static T one;

    public static T instance { get { return one ?? (one = new T()); } }
    public static T Instance { get { return instance; } }
}

public static class UM_AdManager
{
    public static void Init()
    {
    }

    public static void LoadInterstitialAd()
    {
    }

    public static void ShowInterstitialAd()
    {
        Console.WriteLine("[ads] interstitial shown");
    }

    public static void HideBanner(int bannerId)
    {
    }
}

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
    readonly Dictionary<string, long> best = new Dictionary<string, long>();

    public void Connect()
    {
    }

    /// <summary>Keeps the best score for each leaderboard.</summary>
    public void SubmitScore(string leaderboardId, long score)
    {
        long current;
        if (!best.TryGetValue(leaderboardId, out current) || score > current)
        {
            best[leaderboardId] = score;
        }
    }

    public void ShowLeaderBoardsUI()
    {
        Console.WriteLine("[leaderboards]" + (best.Count == 0 ? " none" : ""));
        foreach (var pair in best)
        {
            Console.WriteLine("  " + pair.Key + ": " + pair.Value);
        }
    }
}

public class UM_InAppProduct
{
    public string id;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
    public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;

    public void Init()
    {
    }

    /// <summary>No store is reached: every purchase comes back unpaid.</summary>
    public void Purchase(string productId)
    {
        Console.WriteLine("[store] " + productId + ": not paid");
        Finish(productId, false);
    }

    public void RestorePurchases()
    {
        Console.WriteLine("[store] nothing to restore");
    }

    /// <summary>For tests only: a purchase that the store answers as paid.</summary>
    internal void Finish(string productId, bool paid)
    {
        if (OnPurchaseFlowFinishedAction != null)
        {
            OnPurchaseFlowFinishedAction(new UM_PurchaseResult { isSuccess = paid, product = new UM_InAppProduct { id = productId } });
        }
    }
}

public static class UM_ShareUtility
{
    public static void ShareMedia(string caption, string message)
    {
        Console.WriteLine("[share] " + caption + ": " + message);
    }
}
