// Stand-in for the Android Native plugin: local notifications, Google Play billing, SA.Common.Pattern. Not the plugin's code.
using System;
using System.Collections.Generic;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> where T : Singleton<T>, new()
    {
        private static T _instance;
        public static T Instance { get { return _instance ?? (_instance = new T()); } }
    }
}

public class AndroidNotificationBuilder
{
    /// <summary>
    /// The title and message are dropped in this stub, while the plugin's builder keeps them for
    /// the notification it shows.
    /// </summary>
    public AndroidNotificationBuilder(int id, string title, string message, int time)
    {
        Id = id; Time = time;
    }
    public int Id { get; private set; }
    public int Time { get; private set; }   // seconds from now
}

public class AndroidNotificationManager : SA.Common.Pattern.Singleton<AndroidNotificationManager>
{
    public List<AndroidNotificationBuilder> Scheduled = new List<AndroidNotificationBuilder>();

    /// <summary>
    /// Only listed here; no notification is ever posted to Android.
    /// </summary>
    public int ScheduleLocalNotification(AndroidNotificationBuilder builder)
    {
        Scheduled.Add(builder);
        return builder.Id;
    }

    public void CancelLocalNotification(int id, bool clearFromPrefs = true)
    {
        Scheduled.RemoveAll(n => n.Id == id);
    }
}

public enum BillingResponse { Ok = 0, UserCancelled = 1, ItemAlreadyOwned = 7, ItemNotOwned = 8 }

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class BillingResult
{
    public BillingResult(BillingResponse response, string message, GooglePurchaseTemplate purchase = null)
    {
        Response = response; Message = message; Purchase = purchase;
    }
    public BillingResponse Response { get; private set; }
    public string Message { get; private set; }
    public GooglePurchaseTemplate Purchase { get; private set; }
    public bool IsSuccess { get { return Response == BillingResponse.Ok; } }
}

// The store never takes money here: every purchase answers cancelled by the user.
public class AndroidInAppPurchaseManager
{
    public static event Action<BillingResult> ActionProductPurchased = delegate { };
    public static event Action<BillingResult> ActionBillingSetupFinished = delegate { };
    public static event Action<BillingResult> ActionProductConsumed = delegate { };
    public static event Action<BillingResult> ActionRetrieveProducsFinished = delegate { };

    public static readonly AndroidInAppPurchaseManager Client = new AndroidInAppPurchaseManager();

    public bool IsConnected { get; private set; }

    /// <summary>
    /// Reports success at once without reaching Google Play billing, unlike the plugin.
    /// </summary>
    public void Connect()
    {
        IsConnected = true;
        ActionBillingSetupFinished(new BillingResult(BillingResponse.Ok, "Billing setup finished"));
    }

    public void Purchase(string sku)
    {
        ActionProductPurchased(new BillingResult(BillingResponse.UserCancelled, "User cancelled", new GooglePurchaseTemplate { SKU = sku }));
    }

    public void Consume(string sku)
    {
        // Always answers ItemNotOwned, where the plugin consumes an owned item.
        ActionProductConsumed(new BillingResult(BillingResponse.ItemNotOwned, "Item not owned", new GooglePurchaseTemplate { SKU = sku }));
    }

    public void RetrieveProducDetails()
    {
        ActionRetrieveProducsFinished(new BillingResult(BillingResponse.Ok, "Products retrieved"));
    }
}

