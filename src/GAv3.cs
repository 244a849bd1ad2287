/*
 * Wraps GoogleAnalyticsV3 so that every hit is dropped whenever
 * SDKsOnOffManager.instance.isGoogleAnalyticActive is off. The overloads that take raw values fill
 * a hit builder through its chained setters and pass it to the matching builder overload. The
 * builder overload forwards it to GoogleAnalyticsV3.getInstance(). Each layer repeats the on/off
 * check, so callers that pass a ready builder straight in, as other dialogs do, are gated too. The
 * class keeps no state of its own.
 */
using UnityEngine;

public class GAv3:SingletonMono<GAv3> {
	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		if(!SDKsOnOffManager.instance.isGoogleAnalyticActive)
		{
			return;
		}
		// Each setter returns the builder, so the whole chain forms one expression that is then
		// handed to the builder overload.
		EventHitBuilder builder = new EventHitBuilder ()
			.SetEventCategory(eventCategory)
				.SetEventAction(eventAction)
				.SetEventLabel(eventLabel)
				.SetEventValue(value);
		LogEvent (builder);
	}

	public void LogEvent(EventHitBuilder builder){
		
		if(!SDKsOnOffManager.instance.isGoogleAnalyticActive)
		{
			return;
		}
		GoogleAnalyticsV3.getInstance ().LogEvent (builder);

	}


	public void LogScreen(string title){
		
		if(!SDKsOnOffManager.instance.isGoogleAnalyticActive)
		{
			return;
		}
		AppViewHitBuilder builder = new AppViewHitBuilder ().SetScreenName (title);
		LogScreen (builder);
	}
		
	public void LogScreen(AppViewHitBuilder builder){
		
		if(!SDKsOnOffManager.instance.isGoogleAnalyticActive)
		{
			return;
		}
		GoogleAnalyticsV3.getInstance ().LogScreen (builder);
	}
		

	public void LogTransaction (string transID, string affiliation, double revenue, double tax, double shipping) {
		
		if(!SDKsOnOffManager.instance.isGoogleAnalyticActive)
		{
			return;
		}
		// Delegates with an empty string as the currency code.
		LogTransaction (transID, affiliation, revenue, tax, shipping, string.Empty);
	}
		

	public void LogTransaction (string transID, string affiliation, double revenue, double tax, double shipping, string currencyCode) {
		if(!SDKsOnOffManager.instance.isGoogleAnalyticActive)
		{
			return;
		}
		TransactionHitBuilder builder = new TransactionHitBuilder ()
			.SetTransactionID (transID)
				.SetAffiliation (affiliation)
				.SetRevenue (revenue)
				.SetTax (tax)
				.SetShipping (shipping)
				.SetCurrencyCode (currencyCode);
		LogTransaction (builder);
	}
		

	public void LogTransaction (TransactionHitBuilder builder) {
		if(!SDKsOnOffManager.instance.isGoogleAnalyticActive)
		{
			return;
		}
		GoogleAnalyticsV3.getInstance ().LogTransaction (builder);
	}
		

	public  void LogItem (string transID, string name, string sku, string category, double price, long quantity) 
	{	if(!SDKsOnOffManager.instance.isGoogleAnalyticActive)
		{
			return;
		}
		// Delegates with null as the currency code, unlike LogTransaction above, which passes an
		// empty string.
		LogItem (transID, name, sku, category, price, quantity, null);
	}
		

	public  void LogItem (string transID, string name, string sku, string category, double price, long quantity, string currencyCode) 
	{
		if(!SDKsOnOffManager.instance.isGoogleAnalyticActive)
		{
			return;
		}
		ItemHitBuilder builder = new ItemHitBuilder ()
			.SetTransactionID (transID)
				.SetName (name)
				.SetSKU (sku)
				.SetCategory (category)
				.SetPrice (price)
				.SetQuantity (quantity)
				.SetCurrencyCode (currencyCode);
		LogItem (builder);
	}
		

	public void LogItem (ItemHitBuilder builder) {
		
		if(!SDKsOnOffManager.instance.isGoogleAnalyticActive)
		{
			return;
		}
		GoogleAnalyticsV3.getInstance ().LogItem (builder);
	}
		
	/// <summary>
	/// Returns the SingletonMono Instance, so callers can write GAv3.getInstance() in the same
	/// shape as GoogleAnalyticsV3.getInstance().
	/// </summary>
	public static GAv3 getInstance(){
		return Instance;
	}
		

	public  void LogTiming (string timingCategory, long timingInterval, string timingName, string timingLabel) {
		
		if(!SDKsOnOffManager.instance.isGoogleAnalyticActive) {
			return;
		}
		// All four values are passed through unchanged, and the interval keeps the unit the caller
		// chose.
		TimingHitBuilder builder = new TimingHitBuilder ()
			.SetTimingCategory (timingCategory)
				.SetTimingInterval (timingInterval)
				.SetTimingName (timingName)
				.SetTimingLabel (timingLabel);
		LogTiming (builder);
	}


	public  void LogTiming (TimingHitBuilder builder) {
		if(!SDKsOnOffManager.instance.isGoogleAnalyticActive) {
			return;
		}
		GoogleAnalyticsV3.getInstance ().LogTiming (builder);
	}

}
