/*
 * Keeps one lasting sync object per name that uploads locally queued user data changes and
 * downloads server-side user info updates. SyncUserData merges every stored UserDataChange into
 * one UserTotalChange, uploads it, and deletes the uploaded records on success. SyncDataLogin
 * starts that upload when the day-of-year differs from the saved one. Server pulls run when the
 * "Top" scene loads or the app resumes, and apply USER_INFO UPDATE entries field by field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System;

public class SyncDataManager : MonoBehaviour {	
	
	static Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
	public static SyncDataManager instance = null;
	
	void Awake() {
		
		if (instance == null) {
			instance = this;
		}
		
		DontDestroyOnLoad(gameObject);
		
		// A copy with an already cached name destroys itself, so a scene reload does not leave two
		// objects running syncs.
		if (cache.ContainsKey(name)) {
			DestroyImmediate(gameObject);
		}else {
			cache[name] = gameObject;
		}
	}
	
	private int tryTime = 0;
	
	public IEnumerator SyncUserData() {
		CRUD<UserDataChange> datachangeCrud = CRUDFactory.GetCRUDByModel<UserDataChange>();
		List<UserDataChange> datachangeList = datachangeCrud.GetAll();
		
		UserTotalChange totalchange = new UserTotalChange();
		foreach(UserDataChange datachange in datachangeList) {
			totalchange.AddChange(datachange);
		}
		
		Logger.d("[TotalChange] " + totalchange.Serialize());

		APIHelperSyncData sync = APIHelperSyncData.newInstance ();
		APIResponseSyncData response = new APIResponseSyncData ();
		yield return StartCoroutine (sync.callAPI (totalchange.ToDict(), value => {
			response = value;
		}));
		// Only the changes sent are deleted, and only after a successful response: a failed upload
		// keeps them queued for the next attempt, and changes queued meanwhile wait for the next.
		if (response != null && response.isSuccess ()) {
			foreach(UserDataChange datachange in datachangeList) {
				datachangeCrud.Delete(datachange);
			}
		}
	}
	
	
	public void SyncDataLogin() {
		int lastTimeLogin = GameConfig.GetLastTimeLogin();
		System.DateTime currentTime = System.DateTime.Now;
		int currentTimeLogin = currentTime.DayOfYear;
		
		// Only day-of-year is compared: last 365 and now 1 gives 364 and syncs, while the same day
		// number a year apart gives 0 and skips.
		int subTime = Math.Abs(currentTimeLogin - lastTimeLogin);
		if (subTime > 0) {
			StartCoroutine(SyncUserData());
			GameConfig.SetLastTimeLogin(currentTimeLogin);
		}
	}
	public IEnumerator SyncUserDataFromServer()
	{
		APIHelperServerSync serverSync = APIHelperServerSync.newInstance ();
		APIResponseServerSync response = new APIResponseServerSync ();
		string ver = UserInfoService.GetCurrentVersionGift ();
		// The saved gift version is sent, and on success the server's ver_gift replaces it.
		yield return StartCoroutine (serverSync.callAPI (ver, value => {
			response = value;
		}));
		if (response != null && response.isSuccess ()) {
			List<object> data = response.data;
			int value = response.ver_gift;
			UserInfoService.SaveCurrentVersionGift (value.ToString ());
			UserInfo u = UserInfoService.GetUserInfo ();
			string strUserInfo = u.Serialize ();
			Dictionary<string, object> dictUserInfo = MiniJSON.Json.Deserialize (strUserInfo) as Dictionary<string, object>;
			foreach (object dict in data) {
				Dictionary<string, object> d = dict as Dictionary<string, object>;
				string type = Parser.GetString(d, "type", string.Empty);
				if(type.Equals("USER_INFO")){
					string act = Parser.GetString(d, "action", string.Empty);
					if(act.Equals("UPDATE")){
						Dictionary<string, object> newData = Parser.GetDict(d, "data");
						// Field names are lowercased before overwriting keys of the serialized
						// user info; a field "Coin" sets key "coin" to the entry's param.
						string field = Parser.GetString(newData, "field", string.Empty).ToLower();						
						dictUserInfo[field] = newData["param"];
					}
				}
			}			
			u = new UserInfo(dictUserInfo);
			UserInfoService.SaveUserInfo(u, false);
		}
	}

	void OnLevelWasLoaded()
	{
		if (Application.loadedLevelName == "Top") {
			StartCoroutine (SyncUserDataFromServer());
		}
	}

	void OnApplicationPause(bool pause)
	{
		// The app is resuming, not pausing.
		if (!pause) {
			StartCoroutine(SyncUserDataFromServer());
		}
	}
}
