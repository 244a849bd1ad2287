/*
 * Syncs master data from a server page by page and writes each record into local storage.
 * FetchDataFromServer posts the current segment key, decrypts the reply into shared local state,
 * and hands it to ParseData, which applies each record through StoreData and saves the next
 * segment key as the data version. The loop follows returned segments until end of data or a force
 * update. Failed requests retry at once, and the third failure pauses the loop until the error
 * screen runs the retry action.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class MasterDataService
{
	private const string MASTERDATA_SERVER		        = "{0}/api/data/sync_master_data";
	private const string API_HOST                       = "https://api.tsukumon.example";
	/// <summary>
	/// Static flag checked by the fetch loop after each parse: when set, it is cleared and the loop
	/// pauses on the error screen.
	/// </summary>
	public static bool error;
    public static bool wait = false;

	public static IEnumerator FetchDataFromServer(Action<bool> onComplete, Action<Action> onErrorGUI, Action<long, long, int, int> onUpdate)
	{
		// Hidden host object that owns the HTTP component and runs the coroutines; it is destroyed
		// once the final page is handled.
		var holder = new GameObject();
		holder.hideFlags = HideFlags.HideAndDontSave;
		var httpReq = holder.AddComponent<HTTPRequest> ();
		
		IDictionary exceededData          = null;
		// Starts from the stored data version, so a sync that stopped midway resumes after the
		// last saved page.
		long segmentKey                   = StorageManager.GetDataVersion();
		Logger.d ("[Sync master] at segment: "+ segmentKey);
		bool hasError                     = false;
		bool isRetrievingMasterData       = true;
		int deviceSyncErrorTimes          = 0;
		int returnCode                    = 0;
		int reTryCount                    = 0;
		int fetchNo                       = 1;
		string content                    = null;

		// Passed to the error screen; clearing hasError releases the wait loop below, and
		// resetting the counter restarts the three-attempt count.
		Action retry                      = () => {
			hasError                      = false;
			deviceSyncErrorTimes          = 0;
		};
		
		Action<string> OnError            = (errorString) => {
			deviceSyncErrorTimes          += 1;
			// Only the third failure raises the error screen and reports the sync ended (false);
			// after the first two the loop retries at once.
			if (deviceSyncErrorTimes >= 3) {
				hasError                  = true;
				onErrorGUI.Invoke(retry);
				onComplete.Invoke(false);
			}
		};
        
        // Writes the decrypted reply to content, which the loop reads after the request coroutine
        // finishes; a failed request leaves content null, so the loop posts the same segment
        // again.
        Action<string, byte[]> OnSuccess  = (stringData, bytesData) => {
            string resultcontent = SecurityService.DecryptStringFromBase64(stringData, (DeviceBinding.GetKeyAPI()));
            Logger.d("[Response] Content: " + resultcontent);
            content = resultcontent;
        };

        Hashtable headers = new Hashtable();
        {
            headers.Add("Content-Type", "text/plain");
            headers.Add("x-appversion", "1.0.0");
            headers.Add("x-devicetype", "ANDROID");
            headers.Add("x-appid", "jp.belvoto.tsukumon3d.adr");
            headers.Add("x-sessionid", APIHelper.currentSession);
            headers.Add("x-market", "applestore");
        }

		while (isRetrievingMasterData) {
			string endpoint = string.Format(MASTERDATA_SERVER, API_HOST);
			// Doubled braces escape literal braces, so segment 0 gives {"segment_key":0}.
			string request                = string.Format("{{\"segment_key\":{0}}}", segmentKey);
			yield return httpReq.StartCoroutine (httpReq.WWWPOST (endpoint, request, headers, OnSuccess, OnError));

			if (!string.IsNullOrEmpty (content)) {
				// On a non-final page the key advances to the returned segment; on the final page
				// or a force update the loop ends and onComplete gets the force-update flag.
				yield return httpReq.StartCoroutine (ParseData (content, fetchNo, onUpdate, (vs, isEndOfData, isForceUpdate, segmentTotalFetch) => {
					if (isEndOfData) {
						isRetrievingMasterData = false;
						UnityEngine.Object.Destroy(holder);
						onComplete.Invoke(isForceUpdate);
					} else {
						fetchNo++;
						segmentKey = vs;
						content = null;
					}
				}));

				if (error) {
					error = false;
					hasError = true;
					onErrorGUI.Invoke (retry);
				}
				content = null;
			}
			
			while (hasError) {
				yield return null;
			}
		}
	}
	
	public static IEnumerator ParseData(string content, int fetchNo, Action<long, long, int, int> updateUI, Action<long, bool, bool, int> onDone)
	{
		Dictionary<string, object> dict = Json.Deserialize (content) as Dictionary<string, object>;
		bool forceUpdate          = JsonParser.GetBool (dict, "is_force_update", false);
		if (forceUpdate) {
			long segment          = StorageManager.GetDataVersion();
			// A force update skips every record and keeps the stored version, reporting end of
			// data with forceUpdate true.
			onDone.Invoke(segment, true, true, 0);
			yield break;
		}
		
		Dictionary<string, object> body = JsonParser.GetDict (dict, "data", null);
		List<object> data         = JsonParser.GetListDict (body, "master_data", null);
		long total                = JsonParser.GetLong (body, "data_total", 0);
        long dataSize             = JsonParser.GetLong(body, "page_size", 0);
		long remainData           = JsonParser.GetLong (body, "remain_data_total", 0);
		// Records before this page, e.g. total 250, page 100, remaining 50 gives 100.
		long downloaded           = total - dataSize - remainData;

		long nextSegment          = JsonParser.GetLong (body, "segment_key", 0);
		bool endOfData            = JsonParser.GetBool (body, "end_of_data", false);
		// Called before this page's records are stored, so the fetch loop already holds the next
		// segment while they are written.
		onDone.Invoke(nextSegment, endOfData, false, 0);

        Logger.d("Segment : " + nextSegment);
        Logger.d("End data: " + endOfData);

        int totalFetchTime        = (int) Math.Ceiling((double) JsonParser.GetLong (body, "data_total", 0) / (double) JsonParser.GetLong (body, "data_size", 0));
		if (endOfData) {
			totalFetchTime        = fetchNo;
		}
		
		foreach (var item in data) {
			var itemDict          = item as Dictionary<string, object>;
			
			MasterTypeEnum type   = JsonParser.ParseEnumDefault<MasterTypeEnum>(JsonParser.GetString(itemDict, "type", string.Empty));
			ActionTypeEnum action = JsonParser.ParseEnumDefault<ActionTypeEnum>(JsonParser.GetString(itemDict, "action", string.Empty));

            Dictionary<string, object> objData = new Dictionary<string, object>();
	        // A delete carries only the id, e.g. {"id": 42}; other actions pass the record's data
	        // object.
	        if (action == ActionTypeEnum.DELETE) {
				objData.Add ("id", JsonParser.GetLong (itemDict, "id", 0));
			} else {
				objData           = JsonParser.GetDict (itemDict, "data", null);
			}
			
			StoreData(type, action, objData);
			downloaded           += 1;
		}
		// Saved only after every record in the loop is applied, so a page whose records were not
		// all applied is fetched again on the next run.
		StorageManager.SetDataVersion (nextSegment);

		yield return null;
	}
	
	/// <summary>
	/// Routes one record to the storage call for its type; types not listed fall to the default
	/// branch and are dropped.
	/// </summary>
	public static void StoreData(MasterTypeEnum type, ActionTypeEnum action, Dictionary<string, object> data)
	{
		Logger.d(string.Format("StoreData: {0}, {1}, {2}", type, action, Json.Serialize(data)));
		switch (type) {
			case MasterTypeEnum.Item:
				StorageManager.DoAction<Item>(action, data);
				break;
			case MasterTypeEnum.Magic:
				StorageManager.DoAction<Magic>(action, data);
				break;
			case MasterTypeEnum.Souvenir:
				StorageManager.DoAction<Souvenir>(action, data);
				break;
			case MasterTypeEnum.Tsukumon:
				StorageManager.DoAction<Tsukumon>(action, data);
				break;
			case MasterTypeEnum.PlayerLevel:
				StorageManager.DoAction<PlayerLevel>(action, data);
				break;
			case MasterTypeEnum.News:
				StorageManager.DoAction<News>(action, data);
				break;
            case MasterTypeEnum.SerialCodeReward:
                StorageManager.DoAction<SerialCodeReward>(action, data);
                break;
			case MasterTypeEnum.PointPackage:
				StorageManager.DoAction<PointPackage>(action, data);
				break;
			case MasterTypeEnum.Banner:
				StorageManager.DoAction<Banner>(action, data);
				break;
			case MasterTypeEnum.BannerItem:
				StorageManager.DoAction<BannerItem>(action, data);
				break;
			default:
				break;
		}
	}
}
