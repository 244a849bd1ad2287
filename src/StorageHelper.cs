/*
 * Static helpers over StorageManager. Begin, Commit and Rollback run raw SQL, and the other
 * methods store named values as strings under fixed keys, mostly in the pref table. Numeric
 * getters return 0 when nothing is stored, and throw if the stored text is not a number.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StorageHelper : StorageManager
{
	private static bool isInTransaction = false;

	/// <summary>
	/// Exceptions are swallowed and reported only as false.
	/// </summary>
	public static bool Execute(string query)
	{
		try {
			StorageManager.SqlDB().ExecuteNonQuery(query);
		return true;
		} catch (Exception ) {
			return false;
		}
	}

	public static void Begin(){
		// The flag is set whatever Execute returns, so IsInTransaction follows the calls and not
		// the database.
		isInTransaction = true;
		Execute ("BEGIN;");
	}

	public static void Commit(){
		isInTransaction = false;
		Execute ("COMMIT;");
	}

	public static void Rollback()
	{
		isInTransaction = false;
		Execute ("ROLLBACK;");
	}

	public static bool IsInTransaction(){
		return isInTransaction;
	}

	/// <summary>
	/// RECEIPT START
	/// </summary>

	public static void StoreReceipt(string receipt){
		InsertResource (PREF_TABLE_NAME, RECEIPT_ID, receipt);
	}

	public static string GetLastReceipt(){
		return GetResourceContentString (PREF_TABLE_NAME, RECEIPT_ID);
	}

	public static void DeleteLastReceipt(){
		DeleteResource (PREF_TABLE_NAME, RECEIPT_ID);
	}
	/// <summary>
	/// RECEIPT END
	/// </summary>


	/// <summary>
	/// // DATABASE HELPER
	/// </summary>
	/// <returns>The unique identifier.</returns>
	public static string GenerateUniqueId()
	{
		// Format "N" gives 32 hex digits with no hyphens. ParseFromAPI uses the first 8.
		return Guid.NewGuid ().ToString ("N");
	}


	/// <summary>
	/// MASTER DATA MONITORING
	/// </summary>

	public static void StoreMasterDataLastUpdate(long id){
		InsertResource (PREF_TABLE_NAME, LAST_UPDATE_MASTER_DATA, id.ToString ());
	}

	public static long GetMasterDataLastUpdate(){
		string id = GetResourceContentString (PREF_TABLE_NAME, LAST_UPDATE_MASTER_DATA);
		if (string.IsNullOrEmpty (id)) {
			return 0;
		} else {
			return long.Parse (id);
		}
	}
	/// <summary>
	/// END OF MASTER DATA MONITORINGS
	/// </summary>

	/// <summary>
	/// LAST SYNC TIME 
	/// </summary>

	public static void StoreLastSyncTime(string time){
		InsertResource (PREF_TABLE_NAME, LAST_SYNC_TIME, time);
	}

	public static string GetLastSyncTime(){
        return GetResourceContentString (PREF_TABLE_NAME, LAST_SYNC_TIME);
	}

	/// <summary>
	/// END OF LAST SYNC TIME 
	/// </summary>

	/// <summary>
	/// KEY VALUE RESOURCE DATA STORE
	/// </summary>
	public static void StoreResourceData(string id, string content){
		InsertResource (RESOURCE_TABLE_NAME, id, content);
	}

	public static string GetResourceData(string id){
		return GetResourceContentString (RESOURCE_TABLE_NAME, id);
	}

	public static void DeleteResourceData(string id){
		DeleteResource (RESOURCE_TABLE_NAME, id);
	}

	public static void StoreResourceFile(string id, string content){
		InsertResource (RESOURCE_FILE_TABLE_NAME, id, content);
	}

	public static string GetResourceFile(string id){
		return GetResourceContentString (RESOURCE_FILE_TABLE_NAME, id);
	}

	public static List<string> GetAllResourceFile(){
		return GetAllResourcesString (RESOURCE_FILE_TABLE_NAME);
	}

	public static void DeleteResourceFile(string id){
		DeleteResource (RESOURCE_FILE_TABLE_NAME, id);
	}
	/// <summary>
	/// END OF KEY VALUE RESOURCE DATA STORE
	/// </summary>

	/// <summary>
	/// AKKO_VIEWED_ID_LIST
	/// </summary>
	public static List<long> GetAkkoViewedIdList()
	{
		// Stored as a JSON object whose list sits under the same key. SaveAkkoViewedIdList writes
		// that shape.
		string str = GetResourceContentString (PREF_TABLE_NAME, AKKO_VIEWED_ID_LIST);
		if (string.IsNullOrEmpty(str))
		{
			return new List<long>();
		}

		Dictionary<string, object> dict = MiniJSON.Json.Deserialize(str) as Dictionary<string, object>;
		return Parser.GetListLong(dict, AKKO_VIEWED_ID_LIST);
	}

    public static void SaveAkkoViewedIdList(List<long> akkoviewedidlist)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add(AKKO_VIEWED_ID_LIST, akkoviewedidlist);
        string jsonContent = MiniJSON.Json.Serialize(dict);
		InsertResource(PREF_TABLE_NAME, AKKO_VIEWED_ID_LIST, jsonContent);
    }

	public static void SaveUpdateDate(string content)
	{
		InsertResource (PREF_TABLE_NAME, UPDATE_DATE, content);
	}

	public static string GetUpdateDate()
	{
		return GetResourceContentString (PREF_TABLE_NAME, UPDATE_DATE);
	}

	public static void SavePrRewardDate(string content)
	{
		InsertResource (PREF_TABLE_NAME, PR_REWARD, content);
	}

	public static string GetPrRewardDate()
	{
		return GetResourceContentString (PREF_TABLE_NAME, PR_REWARD);
	}

	public static void StoreNumberOfAkko(int number)
	{
		InsertResource (PREF_TABLE_NAME, AKKO21, number.ToString ());
	}

	public static int GetNumberOfAkko()
	{
		string count = GetResourceContentString (PREF_TABLE_NAME, AKKO21);
		if (string.IsNullOrEmpty(count)) {
			return 0;
		}else{
			return int.Parse (count);
		}
	}

	/// <summary>
	/// VERSION_SERVER_DATA
	/// </summary>
	public static void StoreVersionServerData(long number)
	{
		InsertResource (PREF_TABLE_NAME, VERSION_SERVER_DATA, number.ToString ());
	}

	public static long GetVersionServerData()
	{
		string version = GetResourceContentString (PREF_TABLE_NAME, VERSION_SERVER_DATA);
		if (string.IsNullOrEmpty(version)) {
			return 0;
		}else{
			return long.Parse (version);
		}
	}
	/// <summary>
	/// A result of 0 is what StartLocalContentSync treats as the first start.
	/// </summary>
	public static long GetLastPublishId()
	{
		string publishId = GetResourceContentString (PREF_TABLE_NAME, LAST_PUBLISH_ID);
		if (string.IsNullOrEmpty(publishId)) {
			return 0;
		}else{
			return long.Parse (publishId);
		}
	}

	public static void StorePublishId(long id)
	{
		InsertResource (PREF_TABLE_NAME, LAST_PUBLISH_ID, id.ToString());
	}

	//for facebook
	public static string GetFacebookToken()
	{
		// A null token is returned as an empty string.
		string token = GetResourceContentString (PREF_TABLE_NAME, FACEBOOK_TOKEN);
		if (string.IsNullOrEmpty(token)) {
			return string.Empty;
		} else {
			return token;
		}
	}

	public static void StoreFacebookToken(string token)
	{
		InsertResource (PREF_TABLE_NAME, FACEBOOK_TOKEN, token);
	}

	public static long GetFacebookTokenExpiredTime()
	{
		string time = GetResourceContentString (PREF_TABLE_NAME, EXPIRED_TIME);
		if (string.IsNullOrEmpty (time)) {
			return 0;
		} else {
			return long.Parse (time);
		}
	}

	public static void StoreFacebookTokenExpiredTime(long time)
	{
		InsertResource (PREF_TABLE_NAME, EXPIRED_TIME, time.ToString());
	}

	public static void StoreLastVendorId(string vendorId)
	{
		InsertResource (PREF_TABLE_NAME, VENDOR_ID, vendorId);
	}

	public static string GetLastVendorId()
	{
		return GetResourceContentString (PREF_TABLE_NAME, VENDOR_ID);
	}
}
