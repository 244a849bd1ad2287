/*
 * Runs the startup sequence from one object kept across scene loads. Start checks for the
 * expansion file and either fetches it or begins the game. The game path calls the startup check
 * API and copies its settings into GameConfig and the SDK switches. Then, without waiting, it
 * resolves the user id, opens a session and fetches master data before the loading and time
 * objects are turned on. When no id is stored or the user is not registered, a registration call
 * obtains one, falling back to the Android id on failure; InitUserData seeds default user,
 * UserTsukumon and room counter records.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CheckStartup : MonoBehaviour {

	///Singleton
	private static Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
	public static  CheckStartup instance = null;

	public GameObject loading;
	public GameObject timeManager;
	public ContentSyncManagerV2 syncResource;
	public SyncDataManager syncManager;

	private UserDataManager userManager;

	private bool hasGiftReceive;

	void Awake() {
		//set audio outputSampleRate property
		AudioSettings.outputSampleRate = 44100;

		if (instance == null)
			instance = this;

		DontDestroyOnLoad (gameObject);

		//singleton
		if (cache.ContainsKey(name)) {
			// A second object whose name is already in cache is destroyed at once, so only the
			// first copy with that name lives across scene loads.
			DestroyImmediate(gameObject);
		}
		else {
			cache [name] = gameObject;
		}

		// get useragent
		string useragent = DeviceBinding.getUserAgent();
		Logger.d("[useragent] : " + useragent);
		AndroidInterface.Instance.SetConfig();
		AndroidInterface.Instance.SetStrAes();
	}

	void Start () {
		string expPath = AndroidExpansionDownloader.GetExpansionFilePath();
		string mainPath = AndroidExpansionDownloader.GetMainOBBPath(expPath);
		Logger.d("mainPath = " + mainPath);
		Logger.d("expPath = " + expPath);

		// An empty main OBB path means the expansion file is absent, so it is fetched and the
		// level load is left to the downloader instead of StartGame.
		if(string.IsNullOrEmpty(mainPath)) {
			AndroidExpansionDownloader.FetchOBB();
			StartCoroutine(AndroidExpansionDownloader.LoadLevel());
		} else {
			StartCoroutine(StartGame());
		}
	}

	IEnumerator StartGame() {
		userManager = UserDataManager.instance;

		// The startup check must finish first so its settings are in place; CheckMemID is then
		// started without being awaited and runs alongside the Google Play Games init.
		yield return StartCoroutine (StartCheckStartUp());

		StartCoroutine(CheckMemID());
		GooglePlayGamesManager.Instance.Init();
	}

	IEnumerator StartCheckStartUp() {
		APIHelperCheckStartUp checkstartUp = APIHelperCheckStartUp.newInstance();
		APIResponseCheckStartUp response = new APIResponseCheckStartUp();

		#region Call Api
		yield return StartCoroutine (checkstartUp.callAPI (
			(value) => {
				response = value;
			}
		));
		#endregion

		#region CallAPI_Success
		// On a failed or null response nothing is parsed, so GameConfig keeps the values it
		// already had.
		if(response != null && response.isSuccess())
		{
			Dictionary<string, object> dict = response.data;
			ParseCheckStartUp(dict);
		}
		#endregion
	}

	IEnumerator CheckMemID () {
		string memID = userManager.GetUserID();
		// Registration runs when either the stored id is empty or the registered flag is off;
		// otherwise the stored id is written back and used for the session request.
		if (String.IsNullOrEmpty(memID) || !GameConfig.IsRegistered()) {
			APIGetSessionId.deviceId = UserDataManager.instance.GetAndroidId();
			yield return StartCoroutine (GetMemID());
			memID = userManager.GetUserID();
		} else {
			userManager.StoreUserID(memID);
			APIGetSessionId.userId = memID;
			APIGetSessionId.deviceId = UserDataManager.instance.GetAndroidId();
		}

		Logger.d("[UserID] : " + memID);

		yield return StartCoroutine (APIGetSessionId.newInstance().GetSessionId());
		// Without a session the game starts straight away, with no master data fetch or login
		// sync; otherwise StartLoadGame waits for the master data fetch.
		if(String.IsNullOrEmpty(APIHelper.currentSession)) {
			UIIndicator.Hide();
			StartLoadGame();
		} else {

			MetaTableService.ForceFullTable();

			// A forced update leaves the loading and time objects off, so the game does not start.
			System.Action<bool> onComplete = (isForceUpdate) => {
				if(!isForceUpdate) {
					StartLoadGame();
				}
			};
			
			System.Action<System.Action> onErrorGUI = (resume) => {
			};
			
			System.Action<long, long, int, int> onUpdate = (current, total, currentFileNum, totalFile) => {
			};
			
			StartCoroutine(MasterDataService.FetchDataFromServer(onComplete, onErrorGUI, onUpdate));
			if (GameConfig.IsRegistered()) {
				syncManager.SyncDataLogin ();
			}
		}

		// These last steps run whether or not a session was obtained.
		AndroidInterface.Instance.setUpPushNotificationAndInappBilling (APIHelper.currentSession, UserInfoService.GetCurrentPoint());

		InitialSyncResource ();

		StartCoroutine(syncResource.StartContentSync());
	}

	void InitialSyncResource() {
		//target ids
		string targetIds = "1_2_3_4";
		AndroidInterface.Instance.InitialDownload(targetIds);

		// The range check keeps the thread count within 1 to 100, falling back to 4.
		int numberOfThread = 4;
		if (numberOfThread < 1 || numberOfThread > 100) {
			numberOfThread = 4;
		}
		ContentSyncManagerV2.SetNumberOfThread (numberOfThread);
	}
	
	public IEnumerator GetMemID () {
		APIHelperGetUserID getUserData = APIHelperGetUserID.newInstance();
		APIResponseGetUserID response = new APIResponseGetUserID();
		string imei = userManager.GetImei();
		string serialNo = userManager.GetSerialNo();
		string androidId = userManager.GetAndroidId();

		#region Call Api
		yield return StartCoroutine (getUserData.callAPI (androidId, serialNo, imei,
		                                                  (value) => { response = value; }
                                                         )
                                    );
		#endregion
		
		#region CallAPI_Success
		// Success marks the user registered, stores the server id and invite code, and records the
		// registration time. Failure marks the user unregistered and uses the Android id as user
		// id, with no invite code.
		if(response != null && response.isSuccess()) {
			GameConfig.SetRegisterStatus(true);
			string userid = response.getUserID();
			userManager.SetUserID(userid);
			userManager.StoreUserID(userid);
			APIGetSessionId.userId = userid;
			APIGetSessionId.deviceId = UserDataManager.instance.GetAndroidId();
			string inviteCode = response.getInviteCode();
			InitUserData(userid, inviteCode);
			GameConfig.SetRegisterTime(DateTime.Now);
		} else {
			GameConfig.SetRegisterStatus(false);
			string userid = string.Empty;
			userid = androidId;
			userManager.SetUserID(userid);
			userManager.StoreUserID(userid);
			APIGetSessionId.userId = userid;
			APIGetSessionId.deviceId = UserDataManager.instance.GetAndroidId();
			InitUserData(userid, string.Empty);
		}
		#endregion
	}
	
	public void StartLoadGame() {
		loading.SetActive (true);
		timeManager.SetActive (true);
	}
	
	void InitUserData (string userid, string inviteCode) {
		UserInfo localUser = UserInfoService.GetUserInfo();
		if(localUser == null) {
			localUser = new UserInfo();
		}
		
		localUser.UserID = userid;

		// Fills defaults only where values are unset: a zero level becomes 1, and a zero album
		// page count becomes 3, which is the page count AlbumHandler pages through.
		if(localUser.Level == 0) {
			localUser.Level = 1;
		}

		// Timestamps that are already set are moved back to two days before now; zero ones stay
		// zero.
		if(localUser.LastFeverTime > 0) {
			localUser.LastFeverTime = Parser.JavaTimestampFromDateTime(DateTime.Now.Subtract(TimeSpan.FromDays(2.0)));
		}

		if(localUser.LastTimeBuyFestival > 0) {
			localUser.LastTimeBuyFestival = Parser.JavaTimestampFromDateTime(DateTime.Now.Subtract(TimeSpan.FromDays(2.0)));
		}

		if(localUser.LastUnlockedTsukumon == null || localUser.LastUnlockedTsukumon.Count == 0) {
			localUser.LastUnlockedTsukumon =new  List<int>();
		}

		if(localUser.AlbumPage == 0) {
			localUser.AlbumPage = 3;
		}

		UserInfoService.SaveUserInfo(localUser, false);

		// Ensures UserTsukumon 1 exists, shown in the collection, not new and hunted once.
		if(TsukumonService.GetUserTsukumon(1) == null) {
			UserTsukumon userTmns = new UserTsukumon(1);
			userTmns.ShowInCollection = true;
			userTmns.IsNew = false;
			userTmns.HuntedTimes = 1;
			CRUD<UserTsukumon> userTsumonCRUD = CRUDFactory.GetCRUDByModel<UserTsukumon>();
			userTsumonCRUD.Insert(userTmns);
		}

		// Game initialize --------------------
		CRUD<RoomCounter> roomCounterCRUD = CRUDFactory.GetCRUDByModel<RoomCounter>();
		// Room counters are seeded only when the table is empty. The main room starts with
		// SPAWN_TIME and one spawn; the festival room gets id 1, time 0 and up to ten spawns.
		if(roomCounterCRUD.GetAll().Count == 0) {
			RoomCounter counter = new RoomCounter();
			counter.CurrentTsuNum = 0;
			counter.CurrentTsuTime = TimeManager.SPAWN_TIME;
			counter.MaxTsuSpawnNum = 1;
			counter.CanMinus10s = true;
			counter.Room = RoomType.ROOM_MAIN;
			roomCounterCRUD.Insert(counter);
			
			RoomCounter counter1 = new RoomCounter();
			counter1.Id = 1;
			counter1.CurrentTsuNum = 0;
			counter1.CurrentTsuTime = 0;
			counter1.MaxTsuSpawnNum = 10;
			counter1.CanMinus10s = false;
			counter1.Room = RoomType.FESTIVAL;
			roomCounterCRUD.Insert(counter1);
		}

		// Create change data
		if(GameConfig.IsRegistered()) {
			CRUD<UserDataChange> userDataChangeCRUD = CRUDFactory.GetCRUDByModel<UserDataChange>();
			UserDataChange userDataChange = new UserDataChange();
			userDataChange.AppendOverwrite(localUser);
			userDataChangeCRUD.InsertOrReplace(userDataChange);
		}
	}
	
	public void ParseCheckStartUp(Dictionary<string, object> dict) {
		SingletonMono<GameConfig>.Instance.reviewNoTsukumon = Parser.GetInt(dict, "review_no_tsukumon");
		SingletonMono<GameConfig>.Instance.reviewMoveRoom = Parser.GetInt(dict, "review_move_room");
		SingletonMono<GameConfig>.Instance.reviewEndFeverTime = Parser.GetInt(dict, "review_end_fevertime");
		// fevertime_interval is multiplied by 60, so 5 becomes 300.
		SingletonMono<GameConfig>.Instance.feverTimeInterval = Parser.GetInt(dict, "fevertime_interval") * 60;
		
		SingletonMono<GameConfig>.Instance.isApply = Parser.GetBool(dict, "is_apply_app");
		SingletonMono<GameConfig>.Instance.offerwallUrl = Parser.GetString(dict, "apply_promotion_url", string.Empty);
		
		SingletonMono<GameConfig>.Instance.isReviewReward = Parser.GetBool(dict, "review_reward");
		SingletonMono<GameConfig>.Instance.rewardPoint = Parser.GetInt(dict, "review_points");
		SingletonMono<GameConfig>.Instance.isRandomFever = Parser.GetBool(dict, "is_random_fever");
		SingletonMono<GameConfig>.Instance.isPromotion = Parser.GetBool(dict, "promotion");
		SingletonMono<GameConfig>.Instance.showOfferWall = Parser.GetBool(dict, "show_offer_wall");
		SingletonMono<GameConfig>.Instance.showSerialCodeMessage = Parser.GetBool(dict, "show_serial_code_message");
		SingletonMono<GameConfig>.Instance.moveRoomAdInterval = Parser.GetInt(dict, "move_room_ad_interval");
		SingletonMono<GameConfig>.Instance.showButton10s = Parser.GetBool(dict, "show_button_10s");

		// Promo webview
		SDKsOnOffManager.instance.promoWebviewUrl = Parser.GetString(dict, "apply_promotion_url", string.Empty);

		List<System.Object> featureSetting = Parser.GetListDict (dict, "feature_settings");
		FeatureConfig (featureSetting);

		// Active SDKs
		List<System.Object> sdksSetting = Parser.GetListDict (dict, "sdk_settings");
		SetSDKsConfig (sdksSetting);

		// Checked after SetSDKsConfig so the ART flag reflects this response.
		if (SDKsOnOffManager.instance.isARTActive) {
			ARTSDK.initART ();
		}
	}

	public void SetSDKsConfig(List<System.Object> setting) {
		// Each entry's sdk_type selects which flag its active value sets; types not listed leave
		// all flags unchanged.
		foreach (var pair in setting) {
			Dictionary<string, object> dict = pair as Dictionary<string, object>;
			SDKType sdkType = Parser.ParseEnum<SDKType> (Parser.GetString (dict, "sdk_type", string.Empty));
			switch (sdkType) {
			case SDKType.ADCOLONY:
				SDKsOnOffManager.instance.isAdcolonyActive = Parser.GetBool (dict, "active");
				break;
			
			case SDKType.ADFURIKUN:
				SDKsOnOffManager.instance.isAdfurikunActive = Parser.GetBool (dict, "active");
				
				break;
			
			case SDKType.GOOGLE_ANALYTICS:
				SDKsOnOffManager.instance.isGoogleAnalyticActive = Parser.GetBool (dict, "active");
				
				break;
			
			case SDKType.ART_ADVERTISING:
				SDKsOnOffManager.instance.isARTActive = Parser.GetBool (dict, "active");
				
				break;

			case SDKType.LOBI:
				SDKsOnOffManager.instance.isLobiActive = Parser.GetBool(dict, "active");
				break;
			
			case SDKType.GOOGLE_PLAY_GAMESERVICE:
				SDKsOnOffManager.instance.isGooglePlayServiceActive = Parser.GetBool(dict, "active");
				break;

			default:
				break;
			}
		}
	}
	
	public void FeatureConfig(List<System.Object>setting) {
		foreach (var pair in setting) {
			Dictionary<string, object> dict = pair as Dictionary<string, object>;
			FeatureType type = Parser.ParseEnum<FeatureType> (Parser.GetString (dict, "feature_type", string.Empty));
			switch (type) {
			case FeatureType.APP_REVIEW:
				// Once the user has reviewed, the server setting no longer changes dontShowReview;
				// otherwise an inactive APP_REVIEW hides the review prompt.
				if (!SingletonMono<GameConfig>.Instance.isReviewed) {
					SingletonMono<GameConfig>.Instance.dontShowReview = !Parser.GetBool (dict, "active");
				}
				break;
			}
		}
	}

}
