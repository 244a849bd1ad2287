// Stand-in for the Google Analytics v3 Unity plugin: the hit builders and GoogleAnalyticsV3.
// Nothing is sent; each hit is written to the log as one line starting with "[GA]".
using System.Collections.Generic;
using UnityEngine;

public abstract class HitBuilder<T> where T : HitBuilder<T>
{
    private readonly List<string> fields = new List<string>();

    /// <summary>
    /// Each call appends a key=value pair, so setting one field twice logs both values, whereas the
    /// plug-in's builders keep only the last value set for a field.
    /// </summary>
    protected T Set(string key, object value)
    {
        fields.Add(key + "=" + value);
        return (T)this;
    }

    public T SetCustomDimension(int dimensionIndex, string value) { return Set("cd" + dimensionIndex, value); }

    public T SetCustomMetric(int metricNumber, string value) { return Set("cm" + metricNumber, value); }

    public override string ToString() { return string.Join(" ", fields); }
}

public class EventHitBuilder : HitBuilder<EventHitBuilder>
{
    public EventHitBuilder SetEventCategory(string eventCategory) { return Set("category", eventCategory); }
    public EventHitBuilder SetEventAction(string eventAction) { return Set("action", eventAction); }
    public EventHitBuilder SetEventLabel(string eventLabel) { return Set("label", eventLabel); }
    public EventHitBuilder SetEventValue(long eventValue) { return Set("value", eventValue); }
}

public class AppViewHitBuilder : HitBuilder<AppViewHitBuilder>
{
    public AppViewHitBuilder SetScreenName(string screenName) { return Set("screen", screenName); }
}

public class TransactionHitBuilder : HitBuilder<TransactionHitBuilder>
{
    public TransactionHitBuilder SetTransactionID(string transactionID) { return Set("id", transactionID); }
    public TransactionHitBuilder SetAffiliation(string affiliation) { return Set("affiliation", affiliation); }
    public TransactionHitBuilder SetRevenue(double revenue) { return Set("revenue", revenue); }
    public TransactionHitBuilder SetTax(double tax) { return Set("tax", tax); }
    public TransactionHitBuilder SetShipping(double shipping) { return Set("shipping", shipping); }
    public TransactionHitBuilder SetCurrencyCode(string currencyCode) { return Set("currency", currencyCode); }
}

public class ItemHitBuilder : HitBuilder<ItemHitBuilder>
{
    public ItemHitBuilder SetTransactionID(string transactionID) { return Set("id", transactionID); }
    public ItemHitBuilder SetName(string name) { return Set("name", name); }
    public ItemHitBuilder SetSKU(string SKU) { return Set("sku", SKU); }
    public ItemHitBuilder SetCategory(string category) { return Set("category", category); }
    public ItemHitBuilder SetPrice(double price) { return Set("price", price); }
    public ItemHitBuilder SetQuantity(long quantity) { return Set("quantity", quantity); }
    public ItemHitBuilder SetCurrencyCode(string currencyCode) { return Set("currency", currencyCode); }
}

public class TimingHitBuilder : HitBuilder<TimingHitBuilder>
{
    public TimingHitBuilder SetTimingCategory(string timingCategory) { return Set("category", timingCategory); }
    public TimingHitBuilder SetTimingInterval(long timingInterval) { return Set("interval", timingInterval); }
    public TimingHitBuilder SetTimingName(string timingName) { return Set("name", timingName); }
    public TimingHitBuilder SetTimingLabel(string timingLabel) { return Set("label", timingLabel); }
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
    private static GoogleAnalyticsV3 instance;

    /// <summary>The tracker in the scene, or a new one kept across scene loads.</summary>
    public static GoogleAnalyticsV3 getInstance()
    {
        if (instance == null) instance = FindObjectOfType<GoogleAnalyticsV3>();
        if (instance == null)
        {
            GameObject go = new GameObject("GoogleAnalyticsV3");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<GoogleAnalyticsV3>();
        }
        return instance;
    }

    private static void Hit(string type, object builder) { Debug.Log("[GA] " + type + " " + builder); }

    public void StartSession() { Debug.Log("[GA] session start"); }
    public void LogEvent(EventHitBuilder builder) { Hit("event", builder); }
    public void LogScreen(AppViewHitBuilder builder) { Hit("screen", builder); }
    public void LogTransaction(TransactionHitBuilder builder) { Hit("transaction", builder); }
    public void LogItem(ItemHitBuilder builder) { Hit("item", builder); }
    public void LogTiming(TimingHitBuilder builder) { Hit("timing", builder); }
}
