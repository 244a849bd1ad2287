/*
 * Runs one room scene of the hunting game. It spawns tsukumon and souvenirs, and keeps the
 * right-hand panel, spawn bar and ten-second skip button in step with the per-room counters held
 * by TimeManager. It moves between the main, kitchen and entrance rooms by playing an animation
 * and loading the next scene after a short delay. The fever and festival intros share one
 * sequence: the camera is locked and placed per scene, then a cover texture shrinks and the
 * navigator returns to its default spot. After each scene load, navigation parameters start
 * chained dialogs, and a Lobi recording tracked in one struct is ended through a single StopRecord
 * path.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene singleton; the room-move methods and OnLevelWasLoaded reach it through Instance as well.
/// </summary>
public class RoomManager : ManualSingletonMono<RoomManager> {
	/// <summary>
	/// Room this scene represents; it selects spawn and souvenir choices, the TimeManager counter
	/// to read or change, and the panel's maximum count.
	/// </summary>
	public RoomType currentRoom;
	/// <summary>
	/// One radar object per SubItemType tier; IsAlreadyUseRadar treats any of the three being
	/// active as radar in use.
	/// </summary>
	public GameObject radarObject1;
	public GameObject radarObject2;
	public GameObject radarObject3;
	public UILabel lblRemainSpawnTime;
	public UILabel lblNum;
	public Camera camUI;
	/// <summary>
	/// GetRandomSpawnPoint picks one of these at random, so the list needs at least one entry when
	/// a non-obscure point is requested.
	/// </summary>
	public List<SpawnableArea> spawnAreas;
	/// <summary>
	/// ChangeCam cycles indices 0 to 3, so this array needs at least four entries.
	/// </summary>
	public Transform[] camPositions;
	public UISprite rightPanelBG;
	public UISprite[] sprRightMenuBtns;
	public UIProgressBar countBar;
	/// <summary>
	/// UpdateHaveTsukumon always shows exactly one of noTsukumon and haveTsukumon.
	/// </summary>
	public GameObject noTsukumon;
	public GameObject haveTsukumon;
	/// <summary>
	/// Update shows this only when this room's counter allows a skip and the ad counter is below
	/// 10.
	/// </summary>
	public GameObject btnMinus10s;
	public GameObject disappearEffect;
	public GameObject huntedEffect;
	public GameObject touchEffect;
	public GameObject newTsukumonNoti;
	public GameObject newRoomNoti;
	
	// switch light button
	public GameObject btnLightSwitch;
	public Renderer tvRenderer;
	public Texture[] tvImages;
	/// <summary>
	/// Index of the texture now on the TV; TapTV advances it and wraps it to 0.
	/// </summary>
	public int curTvTexture;
	
	// navigator end game event
	public GameObject endingNavi;
	
	public GameObject naviCharacter;
	public GameObject naviCharacterTexture;
	public GameObject feverTimeText;
	
	//lobi util
	public UISprite sprRecord;
	public UISprite sprRecording;
	public UILabel lbRecordTime;
	
	/// <summary>
	/// Static, so the value survives scene loads; CountTime rewrites it every frame with the whole
	/// seconds since recording started.
	/// </summary>
	public static long recordedTime = 0;
	
	/// <summary>
	/// Fetched lazily from naviCharacter by whichever navigator method runs first.
	/// </summary>
	private Animator naviCharacterAnim;
	
	//festival
	public GameObject festivalText;

	//animation
	public Animation moveRoomKitchenAnim;
	public Animation moveRoomEntranceAnim;
	public Animation moveRoomMainAnim;
	
	//first times
	public GameObject firstTimesTipMessage;
	
	//camera pos
	public Vector3 defCamPos_Entrance = new Vector3(0.3003163f, 4.631919f, 7.915058f);
	/// <summary>
	/// Start applies the entrance pose when the player came from the entrance, and the kitchen pose
	/// in every other case.
	/// </summary>
	public Vector3 defCamPos_Kitchen = new Vector3(-0.03622011f, 4.495605f, -5.277846f);
	
	public Quaternion defCamRot_Entrance = Quaternion.Euler(0f,-180f,0f);
	public Quaternion defCamRot_Kitchen = Quaternion.Euler(0f,0f,0f);
	
	/// <summary>
	/// Navigator resting positions for the main (RM), kitchen (RK) and entrance (RE) scenes;
	/// HideCover restores them once the cover texture has shrunk.
	/// </summary>
	public Vector3 defNaviPos_RM = new Vector3(0.059f, 0.444f, 1.779f);
	public Vector3 defNaviPos_RK = new Vector3(0.685f, 1.569f, -0.061f);
	public Vector3 defNaviPos_RE = new Vector3(0.49f, 1.52f, 1.93f);
	
	public GameObject pointPrefab;
	public GameObject pointCamera;
	
	public Transform adTsuRoot;
	public GameObject adTsuCam;
	public GameObject adTsuPopup;
	public UILabel adTsuPopupContent;
	
	public GameObject recordButton;
	
	/// <summary>
	/// Progress through each dialog chain. They start at zero and only grow, so each chain runs
	/// once per scene instance.
	/// </summary>
	private int firstTimeMsgIndex;
	private int ending1MsgIndex;
	private int ending2MsgIndex;
	
	/// <summary>
	/// Starts at -1 so that the first ChangeCam lands on index 0.
	/// </summary>
	private int curCamPos = -1;
	
	/// <summary>
	/// Ids spawned in this scene as newly unlocked. SpawnTsukumon checks this list to avoid
	/// spawning the same id twice, and UpdateNewTsukumon removes ids from it.
	/// </summary>
	private List<int> newTsukumons = new List<int>();
	/// <summary>
	/// Right panel tint used while the room is empty.
	/// </summary>
	private Color noTsukumonColor = new Color(0f,0.72f,1f,1f);
	
	/// <summary>
	/// Data and scene object behind the rare-ad popup; each new render destroys the previous
	/// object.
	/// </summary>
	private Tsukumon randomAdTsu;
	private GameObject adTsuObject;
	
	/// <summary>
	/// A struct held in a field, so statements such as lobi.isCapturing = true change this instance
	/// in place.
	/// </summary>
	private LobiStatus lobi = new LobiStatus();
	
	/// <summary>
	/// With showOnly set, this only plays the navigator's Fevertime animation. Otherwise it runs
	/// the full intro: sound, locked camera placed for the current scene, fever text sliding from x
	/// 1200 to -1200 over 2 s, and HideCover to end it.
	/// </summary>
	public void ShowFeverAnim(bool showOnly) {
		naviCharacter.SetActive(true);
		
		if(naviCharacterAnim == null) {
			naviCharacterAnim = naviCharacter.GetComponent<Animator>();
		}
		
		if(showOnly) {
			naviCharacterAnim.Play("Fevertime");
		}
		else {
			// Moves the navigator far out of view while its texture covers the screen; HideCover's
			// completion callback puts it back.
			naviCharacter.transform.position = new Vector3(10000, 10000, 10000);
			
			SingletonMono<AudioManager>.Instance.PlaySFX(Audio.START_FEVER, false);
			naviCharacterTexture.SetActive(true);
			SingletonMono<MoveCamera>.Instance.lockMove = true;
			// HideCover waits 2.5 s and then lowers the cover that ShowCover raises on the next
			// line.
			StartCoroutine(HideCover());
			UIManager.Instance.ShowCover(true);
			
			// Camera spot per scene; the kitchen and any other scene fall to the last branch.
			if(Navigator.CurrentScene == Scene.RoomMain) {
				SingletonMono<MoveCamera>.Instance.transform.position = new Vector3(0, 4.5f, -5.2f);
			}
			else if(Navigator.CurrentScene == Scene.RoomEntrance) {
				SingletonMono<MoveCamera>.Instance.transform.position = new Vector3(0.52f, 5.6f, -5.2f);
			}
			else {
				SingletonMono<MoveCamera>.Instance.transform.position = new Vector3(0.65f, 4.6f, -5.2f);
			}
			
			SingletonMono<MoveCamera>.Instance.transform.localRotation = Quaternion.Euler(0, 0, 0);
            feverTimeText.transform.localPosition = new Vector3(1200f, 125f, 422f);
			LeanTween.moveLocal(feverTimeText, new Vector3(-1200f, 125f, 422f), 2f);
			naviCharacterTexture.transform.localScale = Vector3.one;
		}
	}
	
	public void ShowEndingNavi(bool show) {
		if(endingNavi != null) {
			endingNavi.SetActive(show);
		}
	}
	
	/// <summary>
	/// Same steps as the full branch of ShowFeverAnim, but with no sound, no navigator move and the
	/// festival text instead.
	/// </summary>
	public void ShowFestivalAnim() {
		naviCharacter.SetActive(true);
		
		if(naviCharacterAnim == null) {
			naviCharacterAnim = naviCharacter.GetComponent<Animator>();
		}
		
		naviCharacterTexture.SetActive(true);
		SingletonMono<MoveCamera>.Instance.lockMove = true;
		StartCoroutine(HideCover());
		UIManager.Instance.ShowCover(true);
		
		if(Navigator.CurrentScene == Scene.RoomMain) {
			SingletonMono<MoveCamera>.Instance.transform.position = new Vector3(0, 4.5f, -5.2f);
		}
		else if(Navigator.CurrentScene == Scene.RoomEntrance) {
			SingletonMono<MoveCamera>.Instance.transform.position = new Vector3(0.52f, 5.6f, -5.2f);
		}
		else {
			SingletonMono<MoveCamera>.Instance.transform.position = new Vector3(0.65f, 4.6f, -5.2f);
		}
		
		SingletonMono<MoveCamera>.Instance.transform.localRotation = Quaternion.Euler(0, 0, 0);
        festivalText.transform.localPosition = new Vector3(1200f, 125f, 422f);
		LeanTween.moveLocal(festivalText, new Vector3(-1200f, 125f, 422f), 2f);
		naviCharacterTexture.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// After 2.5 s, shrinks the cover texture linearly from scale 1 to 0.125 over 4 s. The
	/// animation and cover hiding on the last lines run as soon as the tween starts; only the
	/// navigator reset and the camera unlock wait for it to finish.
	/// </summary>
	IEnumerator HideCover() {
		yield return new WaitForSeconds(2.5f);
        LeanTween.scale(naviCharacterTexture, new Vector3(0.125f, 0.125f, 0.125f), 4f)
			.setOnComplete(delegate(object res) {
				if(Navigator.CurrentScene == Scene.RoomMain) {
					naviCharacter.transform.position = defNaviPos_RM;
				}
				else if(Navigator.CurrentScene == Scene.RoomEntrance) {
					naviCharacter.transform.position = defNaviPos_RE;
				}
				else {
					naviCharacter.transform.position = defNaviPos_RK;
				}
				
				HideNaviFeverTexture();
			})
			.setEase(LeanTweenType.linear);
		
		naviCharacterAnim.Play("Fevertime");
		UIManager.Instance.ShowCover(false);
	}
	
	public void ShowNaviCharacter() {
		naviCharacter.SetActive(true);
		
		if(naviCharacterAnim == null) {
			naviCharacterAnim = naviCharacter.GetComponent<Animator>();
		}
		
		naviCharacterAnim.Play("Fevertime");
	}
	
	/// <summary>
	/// Ends an intro: the navigator stays visible, the camera can move again and the cover texture
	/// is hidden.
	/// </summary>
	public void HideNaviFeverTexture() {
		naviCharacter.SetActive(true);
		SingletonMono<MoveCamera>.Instance.lockMove = false;
		naviCharacterTexture.SetActive(false);
	}

	public void HideFeverAnim() {
		naviCharacter.SetActive(false);
	}
	
	/// <summary>
	/// The kitchen opens at level 12, the same threshold OnLevelWasLoaded uses for the new-room
	/// notification.
	/// </summary>
	public bool ShowMoveRoomKitchen {
		get {
			return UserInfoService.GetUserInfo().Level >= 12;
		}
	}
	
	/// <summary>
	/// The entrance opens at level 27, matching the check in OnLevelWasLoaded.
	/// </summary>
	public bool ShowMoveRoomEntrance {
		get {
			return UserInfoService.GetUserInfo().Level >= 27;
		}
	}
	
	
	#region Menu function
	/// <summary>
	/// When isApply or showOfferWall is set, opens a webview at offerwallUrl, with the session
	/// token appended when one exists. Otherwise it shows a normal Adfurikun interstitial, but only
	/// if the network is reachable and the SDK is active.
	/// </summary>
	public void ShowOfferWall() {
		if(SingletonMono<GameConfig>.Instance.isApply || SingletonMono<GameConfig>.Instance.showOfferWall) {
			WebviewBinding.InitWebView(true);
			
			if(string.IsNullOrEmpty(APIHelper.currentSession)) {
				WebviewBinding.showWebView(SingletonMono<GameConfig>.Instance.offerwallUrl);
			}
			else {
				WebviewBinding.showWebView(SingletonMono<GameConfig>.Instance.offerwallUrl+APIHelper.currentSession);
			}
		}
		else {
			StartCoroutine(NetworkUtils.instance.CheckConnection(new Action<bool>(isReachable => {
				if(isReachable && SDKsOnOffManager.instance.isAdfurikunActive) {
					AdfurikunUtility.instance.ShowNormalInters();
				}
			})));
		}
	}
	
	public void ShowHelp() {
		UIManager.Instance.ShowDialog(DialogName.UIHelp, null);
	}
	
	public void ShowSetting() {
		UIManager.Instance.ShowDialog(DialogName.UISetting, null);
	}
	
	/// <summary>
	/// Does nothing while the screenshot dialog is open. The UI camera is turned off first so that
	/// the capture leaves out the UI.
	/// </summary>
	public void Screenshot() {
		if(!UIManager.Instance.ShowingDialogList.Contains(DialogName.UIScreenshot)) {
			camUI.enabled = false;
			// DelayShowScreenshot turns the UI camera back on.
			StartCoroutine(DelayShowScreenshot());
		}
	}
	
	/// <summary>
	/// In the main room only, this logs through ARTLog and sets the camera pose from
	/// TimeManager.lastRoom. Every room registers with Lobi under this GameObject's name.
	/// </summary>
	public void Start() {
		if(currentRoom == RoomType.ROOM_MAIN) {
			SingletonMono<GameConfig>.Instance.ARTLog();
		}
		
		if(currentRoom == RoomType.ROOM_MAIN) {
			if(TimeManager.Instance.lastRoom == RoomType.ROOM_ENTRANCE) {
				SingletonMono<MoveCamera>.Instance.transform.position = defCamPos_Entrance;
				SingletonMono<MoveCamera>.Instance.transform.rotation = defCamRot_Entrance;
			}
			else {
				SingletonMono<MoveCamera>.Instance.transform.position = defCamPos_Kitchen;
				SingletonMono<MoveCamera>.Instance.transform.rotation = defCamRot_Kitchen;
			}
		}
		
		LobiRecordAdapter.Start (name);
	}
	
	public void ChangeCam() {
		if(curCamPos < 3) {
			curCamPos++;
		}
		else {
			curCamPos = 0;
		}
		
		// camPositions is read at the new index, e.g. -1 becomes 0, and 3 wraps to 0.
		SingletonMono<MoveCamera>.Instance.transform.position = camPositions[curCamPos].position;
		SingletonMono<MoveCamera>.Instance.transform.rotation = camPositions[curCamPos].rotation;
	}
	
	IEnumerator DelayShowScreenshot(){
		// Waits for the end of the frame so the capture sees a frame rendered without the UI
		// camera, then waits 0.25 s before restoring the UI and opening the dialog.
		yield return new WaitForEndOfFrame();
		ScreenshotManager.TakeScreenShot();
		yield return new WaitForSeconds(0.25f);
		camUI.enabled = true;
		UIManager.Instance.ShowDialog(DialogName.UIScreenshot, null);
	}
	#endregion
	
	#region Radar
	/// <summary>
	/// Records radar use with its tier and activates the matching object; any other SubItemType is
	/// only recorded.
	/// </summary>
	public void ShowRadar(SubItemType subType) {
		UserInfoService.SetUseRadar(true, subType);
		
		if(subType == SubItemType.NORMAL) {
			radarObject1.SetActive(true);
		}
		else if(subType == SubItemType.DELUXE) {
			radarObject2.SetActive(true);
		}
		else if(subType == SubItemType.SUPER_DELUXE) {
			radarObject3.SetActive(true);
		}
	}
	
	/// <summary>
	/// Turns off all three radars and clears the item-use flag. It then logs an analytics event
	/// labelled with the radar id and valued with the hunted count.
	/// </summary>
	public void HideRadar() {
		UserInfoService.SetUseRadar(false, SubItemType.NORMAL);
		radarObject1.SetActive(false);
		radarObject2.SetActive(false);
		radarObject3.SetActive(false);
		
		UIItemDialogHandler.isUseItem = false;
		var eventBuilder = new EventHitBuilder();
		eventBuilder.SetEventCategory("Item");
		eventBuilder.SetEventAction("Use Item");
		eventBuilder.SetEventLabel("radar_"+UIItemDialogHandler.radarId);
		eventBuilder.SetEventValue(UIItemDialogHandler.huntedNum);
		eventBuilder.SetCustomDimension(1, Navigator.CurrentSceneName);
		eventBuilder.SetCustomDimension(4, UserInfoService.GetIdString());
		
		// Reset only after the label above has read the id.
		UIItemDialogHandler.radarId = -1;
		
		// On the first item use ever, also starts a GA session, tags custom dimension 3 and saves
		// the flag so this branch runs once.
		if(!SingletonMono<GameConfig>.Instance.isUseItem) {
			GoogleAnalyticsV3.getInstance().StartSession();
			
			eventBuilder.SetCustomDimension(3, "Used Item");
			
			SingletonMono<GameConfig>.Instance.isUseItem = true;
			SingletonMono<GameConfig>.Instance.Save("is_use_item", "on");
		}
		
		GAv3.getInstance().LogEvent(eventBuilder);
	}
	#endregion
	
	#region Spawn Tsukumon
	public bool IsAlreadyUseRadar() {
		return radarObject1.activeSelf || radarObject2.activeSelf || radarObject3.activeSelf;
	}
	
	/// <summary>
	/// Non-obscure: picks a random area, then a uniform point inside a box centred on area.center
	/// whose full size is spawnBounds. Bounds halves the size for its extents, so center (0,1,0)
	/// with size (2,2,2) gives x in [-1,1] and y in [0,2]. Obscure: the position of a random object
	/// tagged ObscurePoint; at least one must exist.
	/// </summary>
	public Vector3 GetRandomSpawnPoint(bool obscure = false) {
		Vector3 pos = Vector3.zero;
		
		if(!obscure) {
			SpawnableArea area = spawnAreas[UnityEngine.Random.Range(0, spawnAreas.Count)];
			Bounds box = new Bounds(area.center, area.spawnBounds);

			pos = new Vector3(
				UnityEngine.Random.Range(box.min.x, box.max.x),
				UnityEngine.Random.Range(box.min.y, box.max.y),
				UnityEngine.Random.Range(box.min.z, box.max.z)
			);
		}
		else {
			GameObject[] points = GameObject.FindGameObjectsWithTag("ObscurePoint");
			pos = points[UnityEngine.Random.Range(0, points.Length)].transform.position;
		}
		
		return pos;
	}
	
	/// <summary>
	/// Returns the first FirstPlace-tagged object whose name equals the id as a decimal string; id
	/// 7 matches an object named "7". With no match, it falls back to a random non-obscure point
	/// with zero rotation.
	/// </summary>
	public FirstPlace GetFirstPlace(int id) {
		Vector3 pos = Vector3.zero;
		Quaternion rot = Quaternion.Euler(Vector3.zero);
		
		GameObject[] points = GameObject.FindGameObjectsWithTag("FirstPlace");
		
		foreach(GameObject point in points) {
			if(point.name == id.ToString()) {
				return new FirstPlace(point.transform.position, point.transform.rotation);
			}
		}
		
		return new FirstPlace(GetRandomSpawnPoint(), Quaternion.Euler(Vector3.zero));
	}
	
	/// <summary>
	/// The tutorial spawns nothing. The festival uses a random unlocked tsukumon. Other rooms first
	/// fill the quota from GetNewTsukumonNum with ids from GetLastUnlockedTsukumon not already in
	/// newTsukumons, marking them new. Once the quota is met, they draw random room tsukumon until
	/// one is not in that list. A null pick spawns nothing.
	/// </summary>
	public void SpawnTsukumon() {
		if(Navigator.CurrentScene == Scene.Tutorial) {
			return;
		}
		
		bool unlockedNew = false;
		Tsukumon tsukumon = null;
		
		if(Navigator.CurrentScene == Scene.RoomFestival) {
			tsukumon = TsukumonService.RandomUnlockedTsukumon(true);
		}
		else {
			// id stays 0 when the quota is already met, which sends control to the random branch
			// below.
			int id = 0;
			
			if(newTsukumons.Count < UserInfoService.GetNewTsukumonNum(currentRoom)) {
				do {
					id = UserInfoService.GetLastUnlockedTsukumon(currentRoom);
				}
				while(newTsukumons.Contains(id));
			}
			
			if(id > 0) {
				tsukumon = TsukumonService.GetTsukumon(id);
				unlockedNew = true;
				
				if(!newTsukumons.Contains(tsukumon.Id)) {
					newTsukumons.Add(tsukumon.Id);
				}
			}
			else {
				do {
					tsukumon = TsukumonService.RandomTsukumonInLevel(currentRoom);
				}
				while(newTsukumons.Contains(tsukumon.Id));
			}
		}
		
		if(tsukumon == null) {
			return;
		}
		
		GameObject character = SingletonMono<ResManager>.Instance.LoadCharacter(tsukumon.ResourceId);
		GameObject tsukumonObject = Instantiate(character) as GameObject;
		// With an active magic whose size factor is positive, the scale is 0.5 times the factor,
		// e.g. factor 2 gives 1.0; otherwise it is 0.5.
		if(SingletonMono<MagicManager>.Instance.CurrentMagic != null && SingletonMono<MagicManager>.Instance.CurrentMagic.TskumonSizeFactor > 0) {
			float newScale = SingletonMono<MagicManager>.Instance.CurrentMagic.TskumonSizeFactor * 0.5f;
			tsukumonObject.transform.localScale = new Vector3(newScale, newScale, newScale);
		}
		else {
			tsukumonObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		}
		
		TsukumonController controller = tsukumonObject.GetComponent<TsukumonController>();
		controller.Init(tsukumon, unlockedNew);
		
		// The notification is raised here and cleared through HideNewTsukumonNoti.
		if(unlockedNew) {
			newTsukumonNoti.SetActive(true);
		}
	}
	
	/// <summary>
	/// Hides the notification only if every controller flagged new has the given id, or none is
	/// flagged; any other new tsukumon still present keeps it showing.
	/// </summary>
	public void HideNewTsukumonNoti(int id) {
		TsukumonController[] controllers = GameObject.FindObjectsOfType<TsukumonController>();
		
		foreach(TsukumonController controller in controllers) {
			if(controller.isNew) {
				if(id != controller.Id) {
					return;
				}
			}
		}
		
		newTsukumonNoti.SetActive(false);
	}
	
	/// <summary>
	/// Staggers spawns by 25 ms per index, e.g. i = 4 spawns after 0.1 s. Invoke works by method
	/// name, so that name must stay in step with the method.
	/// </summary>
	public void SpawnSouvenir(int i = 0) {
		Invoke("DelaySpawnSouvenir", i*0.025f);
	}
	
	void DelaySpawnSouvenir() {
		// Returns null when the room has no unlocked souvenir, and then nothing spawns.
		Souvenir souvenir = SouvenirService.GetRandomUnlockedSouvenir(currentRoom);

		if(souvenir != null) {
			GameObject res = SingletonMono<ResManager>.Instance.LoadSouvenir(souvenir.ResourceId);
			GameObject souvenirObject = Instantiate(res) as GameObject;
			SouvenirController controller = souvenirObject.GetComponent<SouvenirController>();
			controller.Init(souvenir);
		}
	}
	
	/// <summary>
	/// Lowers the count compared with the new-tsukumon quota and lets the random branch pick this
	/// id again.
	/// </summary>
	public void UpdateNewTsukumon(int id) {
		newTsukumons.Remove(id);
	}
	#endregion
	
	#region Update function
	/// <summary>
	/// Acts only in the three room scenes; it keeps the light switch visible only at night and
	/// drives the skip button and rare-ad popup.
	/// </summary>
	void Update() {
		if(Navigator.CurrentScene != Scene.RoomMain && Navigator.CurrentScene != Scene.RoomKitchen && Navigator.CurrentScene != Scene.RoomEntrance) {
			return;
		}
		
		if(SingletonMono<LightController>.Instance.time != TimeOfDay.NIGHT && btnLightSwitch != null) {
			if(btnLightSwitch.activeSelf) {
				btnLightSwitch.SetActive(false);
			}
		}
		else if(btnLightSwitch != null && !btnLightSwitch.activeSelf) {
			btnLightSwitch.SetActive(true);
		}
		
		// For this room's counter: at 45 s or less, with the room empty and a skip allowed, show
		// the skip button while AdCounter is under 10, otherwise the rare-ad popup. Leaving that
		// state hides both, and a popup closing with AdCounter at 10 or more resets the counter.
		if(SingletonMono<GameConfig>.Instance.showButton10s) {
			//Check if time is under 45s show 10s button.
			for(int i = 0; i < TimeManager.Instance.counters.Count; i++) {
				if(TimeManager.Instance.counters[i].Room == currentRoom) {
					if(TimeManager.Instance.counters[i].CurrentTsuTime <= 45 
						&& TimeManager.Instance.counters[i].CurrentTsuNum == 0 
						&& TimeManager.Instance.counters[i].CanMinus10s) {
						if(TimeManager.Instance.AdCounter < 10) {
							if(!btnMinus10s.activeSelf) {
								btnMinus10s.SetActive(true);
								adTsuPopup.SetActive(false);
							}
						}
						else {
							// The activeSelf check makes the model and text get built once per
							// popup showing rather than every frame.
							if(!adTsuPopup.activeSelf) {
								RandomRenderTsukumonForRareAd();
								// The bracketed hex codes are NGUI colour tags around the tsukumon
								// name.
								adTsuPopupContent.text = string.Format("[663500][2f9ea5]{0}[-]　がチラシ（広告）を持ってきたよ[-]", randomAdTsu.Name);
								adTsuPopup.SetActive(true);
								btnMinus10s.SetActive(false);
							}
						}
					}
					else {
						if(btnMinus10s.activeSelf) {
							btnMinus10s.SetActive(false);
						}
						
						if(adTsuPopup.activeSelf) {
							adTsuPopup.SetActive(false);
							if(TimeManager.Instance.AdCounter >= 10) {
								TimeManager.Instance.AdCounter = 0;
							}	
						}
					}
				}
			}
		}
		else {
			if(btnMinus10s.activeSelf) {
				btnMinus10s.SetActive(false);
			}
			
			if(adTsuPopup.activeSelf) {
				adTsuPopup.SetActive(false);
			}
		}
	}
	#endregion
	
	#region Update UI
	public void UpdateRemainSpawnTime(float time) {
		if(lblRemainSpawnTime != null) {
			// The cast truncates toward zero, so 12.9 shows as "12".
			lblRemainSpawnTime.text = ((int)time).ToString();
		}
	}
	
	/// <summary>
	/// The festival leaves the panel unchanged. Zero switches to the empty state; any other value
	/// shows remain over the room maximum, e.g. "3/8".
	/// </summary>
	public void UpdateTsukumonNum(int remain) {
		if(Navigator.CurrentScene == Scene.RoomFestival) {
			return;
		}
		
		if(remain == 0) {
			UpdateHaveTsukumon(false);
		}
		else {
			UpdateHaveTsukumon(true);
			lblNum.text = string.Format("{0}/{1}", remain, UserInfoService.GetMaxTsukumonNumAtCurrentLevel(currentRoom));
		}
	}
	
	/// <summary>
	/// Each state change is checked before it is set, so repeated calls with the same value change
	/// nothing. The review check runs only when the panel first switches to empty.
	/// </summary>
	public void UpdateHaveTsukumon(bool have) {
		if(have) {
			if(noTsukumon.activeSelf) {
				noTsukumon.SetActive(false);
			}
			
			if(!haveTsukumon.activeSelf) {
				haveTsukumon.SetActive(true);
			}
			
			if(rightPanelBG.color != Color.white) {
				rightPanelBG.color = Color.white;
			}
		}
		else {
			if(!noTsukumon.activeSelf) {
				noTsukumon.SetActive(true);
				
				//Show review popup
				if(SingletonMono<GameConfig>.Instance.NoTsukumonTimes() >= SingletonMono<GameConfig>.Instance.reviewNoTsukumon
					&& !SingletonMono<GameConfig>.Instance.dontShowReview
					&& UserInfoService.GetUserInfo().Level >= 5
				) {
					// Called by name after 3 s; ShowReview checks isReviewed again at that time.
					Invoke("ShowReview", 3.0f);
				}
			}
			
			if(haveTsukumon.activeSelf) {
				haveTsukumon.SetActive(false);
			}
			
			if(rightPanelBG.color != noTsukumonColor) {
				rightPanelBG.color = noTsukumonColor;
			}
		}
	}
	
	void ShowReview() {
		if(!SingletonMono<GameConfig>.Instance.isReviewed) {
			UIManager.Instance.ShowDialog(DialogName.UIReview, "Zero Tsukumon");
		}
	}
	
	/// <summary>
	/// With AdCounter at exactly 10, a rare interstitial is queued and the counter resets; any
	/// other value queues a normal one and increments it. The ad waits on a connectivity check, but
	/// the counter and time changes below happen at once.
	/// </summary>
	public void Minus10s() {
		string key = string.Empty;
		
		if(TimeManager.Instance.AdCounter == 10) {
			StartCoroutine(NetworkUtils.instance.CheckConnection(new Action<bool>(isReachable => {
				if(isReachable && SDKsOnOffManager.instance.isAdfurikunActive) {
					AdfurikunUtility.instance.ShowRareInters();
				}
			})));
			
			TimeManager.Instance.AdCounter = 0;
			// key only labels the analytics action below.
			key = "RARE_AD_ID_PLACEHOLDER";
		}
		else {
			key = "NORMAL_AD_ID_PLACEHOLDER";
			StartCoroutine(NetworkUtils.instance.CheckConnection(new Action<bool>(isReachable => {
				if(isReachable && SDKsOnOffManager.instance.isAdfurikunActive) {
					AdfurikunUtility.instance.ShowNormalInters();
				}
			})));
			TimeManager.Instance.AdCounter++;
		}
		
		for(int i = 0; i < TimeManager.Instance.counters.Count; i++) {
			if(TimeManager.Instance.counters[i].Room == currentRoom) {
				// e.g. 40 s becomes 30 s. CanMinus10s stays false until EnableMinusButton sets it
				// for this room again.
				TimeManager.Instance.counters[i].CurrentTsuTime = TimeManager.Instance.counters[i].CurrentTsuTime - 10; 
				TimeManager.Instance.counters[i].CanMinus10s = false;
			}
		}
		

		//log tracking
		
		var eventBuilder = new EventHitBuilder();
		eventBuilder.SetEventCategory("Reduce Counter for Tsukumon");
		eventBuilder.SetEventAction("ad_"+key);
		eventBuilder.SetEventValue(10);
		eventBuilder.SetCustomDimension(1, Navigator.CurrentSceneName);
		eventBuilder.SetCustomDimension(4, UserInfoService.GetIdString());
		GAv3.getInstance().LogEvent(eventBuilder);
	}
	
	/// <summary>
	/// Re-allows the skip for the given room, which need not be this scene's room.
	/// </summary>
	public void EnableMinusButton(RoomType type) {
		for(int i = 0; i < TimeManager.Instance.counters.Count; i++) {
			if(TimeManager.Instance.counters[i].Room == type) {
				TimeManager.Instance.counters[i].CanMinus10s = true;
			}
		}
	}
	
	public void UpdateCountbar(float time) {
		// The bar shows the fraction of SPAWN_TIME, e.g. half of SPAWN_TIME fills it to 0.5.
		countBar.value = time/TimeManager.SPAWN_TIME;
	}
	#endregion
	
	#region Show Point
	
	/// <summary>
	/// One sprite per full 10 points by integer division: 35 gives 3 and anything under 10 gives
	/// none. Each sprite is added under pointCamera and eased over 0.6 s to a random spot in the
	/// camera's pointArea, 50 units lower, with a scale shake.
	/// </summary>
	public void CreatePoint(int totalPt) {
		int max = totalPt/10;
		
		for(int i = 1; i <= max; ++i) {
			GameObject gob = NGUITools.AddChild(pointCamera, pointPrefab);
			float width	= SingletonMono<MoveCamera>.Instance.pointArea.width;
			float height = SingletonMono<MoveCamera>.Instance.pointArea.height;
			float x = UnityEngine.Random.Range(-width/2, width/2);
			float y = UnityEngine.Random.Range(-height/2, height/2) - 50f;

			LeanTween.moveLocal(gob, new Vector3(x, y, 0f), 0.6f)
				.setEase(LeanTweenType.easeOutQuad);
			iTween.ShakeScale(gob, Vector3.one, 0.75f);
		}
	}
	#endregion
	
	#region Effect
	/// <summary>
	/// These effects are fire-and-forget with zero rotation; this class keeps no reference to them.
	/// </summary>
	public void ShowDisappearEffect(Vector3 position) {
		Instantiate(disappearEffect, position, Quaternion.Euler(Vector3.zero));
	}
	
	public void ShowHuntedEffect(Vector3 position) {
		Instantiate(huntedEffect, position, Quaternion.Euler(Vector3.zero));
	}
	
	public void ShowTouchEffect(Vector3 position) {
		Instantiate(touchEffect, position, Quaternion.Euler(Vector3.zero));
	}
	#endregion
	
	#region Room move
	/// <summary>
	/// Shared start of every room move: sound, then review and ad flags set on TimeManager from
	/// counts against their thresholds. The flags outlive the scene load and are used up in
	/// OnLevelWasLoaded. The cover and fade follow.
	/// </summary>
	public void MoveRoom() {
		SingletonMono<AudioManager>.Instance.PlaySFX(Audio.MOVE_ROOM, false);
		
		if(SingletonMono<GameConfig>.Instance.MoveRoomTimes() >= SingletonMono<GameConfig>.Instance.reviewMoveRoom
			&& !SingletonMono<GameConfig>.Instance.dontShowReview
			&& UserInfoService.GetUserInfo().Level >= 5
		) {
			TimeManager.Instance.showReview = true;
		}
		
		// for ADs 
		if(SingletonMono<GameConfig>.Instance.MoveRoomAdsTimes() >= SingletonMono<GameConfig>.Instance.moveRoomAdInterval) {
			TimeManager.Instance.showAds = true;
			
		}
		
		UIManager.Instance.ShowCover(true);
		SingletonMono<FadeCover>.Instance.FadeIn();
	}
	
	public void MoveRoomKitchen() {
		// Moving is refused while a recording runs.
		if (RoomManager.Instance.IsCapturing()) {
			UIManager.Instance.ShowDialog(DialogName.UIConversation,new ConversationContent("隣の部屋に移動する前に録画を止めてね", 0.25f));
			return;
		}
		// The first visit is saved so that OnLevelWasLoaded stops showing the new-room
		// notification for the kitchen.
		if (!SingletonMono<GameConfig>.Instance.isMoveRoomKitchen) {
			SingletonMono<GameConfig>.Instance.Save("is_move_kitchen", "on");
			SingletonMono<GameConfig>.Instance.isMoveRoomKitchen = true;
		}
		// Main room Start reads this to pick the camera pose.
		TimeManager.Instance.lastRoom = RoomType.ROOM_KITCHEN;
		MoveRoom();
		moveRoomKitchenAnim.Play();
		// The scene loads 0.33 s later, so the animation and fade have already begun.
		Invoke("LoadRoomKitchen", 0.33f);
	}
	
	/// <summary>
	/// Leaves lastRoom unchanged; the main-room animation is optional, so it is null-checked.
	/// </summary>
	public void MoveRoomMain() {
		if (RoomManager.Instance.IsCapturing()) {
			UIManager.Instance.ShowDialog(DialogName.UIConversation,new ConversationContent("隣の部屋に移動する前に録画を止めてね", 0.25f));
			return;
		}
		MoveRoom();
		if(moveRoomMainAnim != null){
			moveRoomMainAnim.Play();
		}
		Invoke("LoadRoomMain", 0.33f);
	}
	
	public void MoveRoomEntrance() {
		if (RoomManager.Instance.IsCapturing()) {
			UIManager.Instance.ShowDialog(DialogName.UIConversation,new ConversationContent("隣の部屋に移動する前に録画を止めてね", 0.25f));
			return;
		}
		if (!SingletonMono<GameConfig>.Instance.isMoveRoomEntrance) {
			SingletonMono<GameConfig>.Instance.Save("is_move_entrance", "on");
			SingletonMono<GameConfig>.Instance.isMoveRoomEntrance = true;
		}
		// Main room Start reads this to choose the entrance camera pose.
		TimeManager.Instance.lastRoom = RoomType.ROOM_ENTRANCE;
		MoveRoom();
		moveRoomEntranceAnim.Play();
		Invoke("LoadRoomEntrance", 0.33f);
	}
	
	/// <summary>
	/// These three are started by name through Invoke in the move methods.
	/// </summary>
	void LoadRoomMain() {
		Navigator.LoadScene(Scene.RoomMain);
	}
	
	void LoadRoomKitchen() {
		Navigator.LoadScene(Scene.RoomKitchen);
	}
	
	void LoadRoomEntrance() {
		Navigator.LoadScene(Scene.RoomEntrance);
	}
	#endregion
	
	/// <summary>
	/// On pause, floating point sprites are cleared outside the tutorial and any capture is stopped
	/// with MIN_APP. On resume, a "review" navigation parameter of "true" grants rewardPoint points
	/// once (the parameter is taken) and logs the grant.
	/// </summary>
	public void OnApplicationPause(bool pause) {
		if(pause) {
			if(Navigator.currentScene != Scene.Tutorial) {
				ClearPoint();
			}
			if(lobi.isCapturing){
				StopRecord(LobiStop.Way.MIN_APP);
			}
		}
		else {
			if(Navigator.GetParams("review", true) == "true") {
				UserInfoService.UpdatePoint(SingletonMono<GameConfig>.Instance.rewardPoint);
				UserInfoUI.Instance.UpdateUI();
				UIManager.Instance.ShowDialog(DialogName.UIConversation,new ConversationContent(string.Format("レビュー記載ありがとう！{0}ポイントをあげちゃいます！", SingletonMono<GameConfig>.Instance.rewardPoint), 0.25f));
				
				GAv3.getInstance().LogEvent(new EventHitBuilder()
					.SetEventCategory("Point In")
					.SetEventAction("Review Popup")
					.SetEventLabel(UIReviewHandler.reviewSource)
					.SetEventValue(SingletonMono<GameConfig>.Instance.rewardPoint)
					.SetCustomDimension(1, Navigator.CurrentSceneName)
					.SetCustomDimension(4, UserInfoService.GetIdString()));
			}
		}
	}
	
	/// <summary>
	/// Runs after each scene load. A pending move-room ad takes priority, and it is not shown in
	/// the festival; the review dialog then waits for a later load. Each flag is cleared when used.
	/// </summary>
	void OnLevelWasLoaded() {
		//AD counter move room
		if(TimeManager.Instance.showAds) {
			TimeManager.Instance.showAds = false;
			StartCoroutine(NetworkUtils.instance.CheckConnection(new Action<bool>(isReachable => {
				if(isReachable && SDKsOnOffManager.instance.isAdfurikunActive && Navigator.CurrentScene != Scene.RoomFestival) {
					AdfurikunUtility.instance.ShowNormalInters();
				}
			})));
			
			Debug.Log("Interns Ads...MOVE ROOM!!!!!");
		}
		else {
			if(TimeManager.Instance.showReview && !SingletonMono<GameConfig>.Instance.isReviewed && Navigator.CurrentScene != Scene.RoomFestival) {
				TimeManager.Instance.showReview = false;
				UIManager.Instance.ShowDialog(DialogName.UIReview, "Move Room");
			}
		}
		
		//Check first times
		if(Navigator.GetParams("first_times") == "true") {
			ARTSDK.sendLtv(1742);
			//tutorial
			SingletonMono<GameConfig>.Instance.Save("tutorial", "off");
			SingletonMono<GameConfig>.Instance.isFinishTut = true;
			ShowFirstTimesMessage();
		}
		
		//re fever time
		if(Navigator.CurrentScene == Scene.RoomFestival) {
			if(naviCharacterAnim == null) {
				naviCharacterAnim = naviCharacter.GetComponent<Animator>();
			}
			
			naviCharacterAnim.Play("Fevertime");
			
			if(TimeManager.Instance.festivalCount <= 0) {
				RoomManager.Instance.ShowFestivalAnim();
				TimeManager.Instance.StartFestival();
			}
		}
		
		if(Navigator.GetParams("ending1") == "true") {
			ShowMessageEnding1();
		}
		
		if(Navigator.GetParams("ending2") == "true") {
			ShowMessageEnding2();
		}
		
		//end game
		if(UserInfoService.GetUserInfo().Level >= 39) {
			if((TsukumonService.GetHuntedNum() >= 39 && !SingletonMono<GameConfig>.Instance.playedEnding)
				|| (SouvenirService.IsUnlockedAllSouvenir() && !SingletonMono<GameConfig>.Instance.playedSouEnding)
			) {
				RoomManager.Instance.ShowEndingNavi(true);
			}
		}
		//show new room noti
		
		if(Navigator.CurrentScene != Scene.Tutorial) {
			UserInfo userInfo = UserInfoService.GetUserInfo();
			//Check hasnew room to play
			if((!SingletonMono<GameConfig>.Instance.isMoveRoomKitchen && userInfo.Level >= 12)
				|| (!SingletonMono<GameConfig>.Instance.isMoveRoomEntrance && userInfo.Level >= 27)
			) {
				ShowNewRoomNoti(true);
			}
		}
		
		//lobi record button
		if(recordButton != null) {
			// The record button is hidden when isApply is set.
			if(SingletonMono<GameConfig>.Instance.isApply) {
				recordButton.SetActive(false);
			}
			else {
				recordButton.SetActive(true);
			}
		}
		
		ExternalTextureCache.Clear();
	}
	
	#region Show first times message
	/// <summary>
	/// Each call shows the message at the current index, passing itself as the dialog's callback,
	/// then moves the index on. When the index reaches the array length, the tip object is shown
	/// and the chain stops. Indices 1 to 4 are spoken by the navigator; all others by the player.
	/// </summary>
	public void ShowFirstTimesMessage() {
		if(firstTimeMsgIndex == GameConst.firstTimesMessages.Length) {
			firstTimesTipMessage.SetActive(true);
			return;
		}

		ConversationType type = ConversationType.ME;
		string name = "わたし";
		
		switch(firstTimeMsgIndex) {
		case 1:
		case 2:
		case 3:
		case 4:
			type = ConversationType.NAVIGATOR;
			name = "ごとうさん";
			break;
		}
		
		UIManager.Instance.ShowDialog(
			DialogName.UIConversation, new ConversationContent(
				type,
				name,
				GameConst.firstTimesMessages[firstTimeMsgIndex],
				ShowFirstTimesMessage, 0.25f
			)
		);
		
		firstTimeMsgIndex++;
	}
	#endregion
	
	#region Show ending message
	/// <summary>
	/// Chains like ShowFirstTimesMessage, with every line spoken by the player and no closing
	/// action.
	/// </summary>
	public void ShowMessageEnding1() {
		if(ending1MsgIndex == GameConst.Ending1Message.Length) {
			return;
		}
		
		UIManager.Instance.ShowDialog(
			DialogName.UIConversation, new ConversationContent(
				ConversationType.ME,
				"わたし",
				GameConst.Ending1Message[ending1MsgIndex],
				ShowMessageEnding1, 0.25f
			)
		);
		
		ending1MsgIndex++;
	}
	#endregion
	
	#region Show ending message
	/// <summary>
	/// Same chaining over the second ending's lines.
	/// </summary>
	public void ShowMessageEnding2() {
		if(ending2MsgIndex == GameConst.Ending2Message.Length) {
			return;
		}
		
		UIManager.Instance.ShowDialog(
			DialogName.UIConversation, new ConversationContent(
				ConversationType.ME,
				"わたし",
				GameConst.Ending2Message[ending2MsgIndex],
				ShowMessageEnding2, 0.25f
			)
		);
		
		ending2MsgIndex++;
	}
	#endregion
	
	#region Effect
	/// <summary>
	/// Destroys every object tagged Point; FindGameObjectsWithTag returns an empty array when none
	/// exist.
	/// </summary>
	public void ClearPoint() {
		GameObject[] go = GameObject.FindGameObjectsWithTag("Point");
		
		if(go != null) {
			for(int i = 0; i < go.Length; i++) {
				Destroy(go[i]);
			}
		}
	}
	#endregion
	
	/// <summary>
	/// An empty array does nothing. With 3 images the index goes 0, 1, 2, 0. Reading
	/// Renderer.material gives this renderer its own material instance.
	/// </summary>
	public void TapTV() {
		if(tvImages.Length == 0) {
			return;
		}
		
		if(curTvTexture == tvImages.Length - 1) {
			curTvTexture = 0;
		}
		else {
			curTvTexture++;
		}
		
		tvRenderer.material.mainTexture = tvImages[curTvTexture];
	}
	//Lobi
	public struct LobiStatus{
		public bool isCapturing;
		public float startTimeCapturing;
		public IEnumerator curCoroutine;
		public IEnumerator curCoroutineCountTime;
		public LobiStop stop;
	}
	
	/// <summary>
	/// The record button toggles recording; a user stop opens the post dialog.
	/// </summary>
	public void OnTapRecordLobi(){
		if (lobi.isCapturing) {
			StopRecord(LobiStop.Way.USER_STOP);
		} else {
			StartRecord();
		}
	}
	
	public bool IsCapturing(){
		return lobi.isCapturing;
	}
	
	/// <summary>
	/// Starts the capture and stores a 300 s timeout coroutine and a clock coroutine in lobi so
	/// that StopRecord can stop them. The record sprite pulses between scale 1.0 and 1.2 until it
	/// is stopped.
	/// </summary>
	public void StartRecord(){
		LobiRecordAdapter.StartCapturing();
		lobi.isCapturing = true;
		lobi.startTimeCapturing = Time.time;
		lobi.curCoroutine = TimeOutRecord(300);
		lobi.curCoroutineCountTime = CountTime();
		
		sprRecording.enabled = true;

		sprRecord.transform.localScale = Vector3.one;
		iTween.ScaleTo(sprRecord.gameObject,iTween.Hash("scale",Vector3.one * 1.2f,"time",0.5f,"easetype", iTween.EaseType.linear,"looptype", iTween.LoopType.pingPong ));
		
		lbRecordTime.text = "00:00";
		StartCoroutine(lobi.curCoroutine);
		StartCoroutine(lobi.curCoroutineCountTime);
	}
	
	public void StopRecord(LobiStop.Way stopWay){
		LobiStop stopData = new LobiStop();
		stopData.way = stopWay;
		StopRecord(stopData);
	}
	
	/// <summary>
	/// Every stop ends the capture and the clock. A user stop or a timeout also opens the Lobi post
	/// dialog. A scene-change stop leaves the sprite, the tween and the timeout coroutine as they
	/// are.
	/// </summary>
	public void StopRecord(LobiStop stop){
		LobiRecordAdapter.StopCapturing();
		lobi.isCapturing = false;
		
		StopCoroutine(lobi.curCoroutineCountTime);
		lbRecordTime.text = string.Empty;
		
		if(stop.way == LobiStop.Way.USER_STOP || stop.way == LobiStop.Way.TIME_OUT) {
			string gameName = "Android";
			string linkApplication = "http://app-studio.example/tsukumon/r/1";
			string textDescription = string.Format("【{0}アプリ つくも神探索ゲーム】",gameName);
			string textScreenFoot = string.Format("「つくもん」ここにいた！{0}", linkApplication);
			Logger.d(textDescription);
			Logger.d(textScreenFoot);
			LobiRecordAdapter.PresentLobiPost(textDescription, textScreenFoot);
		}
		//recording fails when the scene changes
		if(stop.way != LobiStop.Way.CHANGE_SCENE){
			sprRecording.enabled = false;
			sprRecord.transform.localScale = Vector3.one;
			iTween.Stop(sprRecord.gameObject);
			StopCoroutine(lobi.curCoroutine);
		}
	}
	
	/// <summary>
	/// Waits the given seconds, then stops with TIME_OUT, which also opens the post dialog.
	/// </summary>
	public IEnumerator TimeOutRecord(float time = 300) {
		yield return new WaitForSeconds(time);
		
		var stop = new LobiStop();
		stop.way = LobiStop.Way.TIME_OUT;
		StopRecord(stop);
		yield return null;
	}
	
	/// <summary>
	/// Measures wall-clock time since the start and shows the Minutes and Seconds parts, e.g. 75 s
	/// shows "01:15".
	/// </summary>
	public IEnumerator CountTime(){
		DateTime start = DateTime.Now;
		
		while(true){
			var recordInterval = DateTime.Now - start;
			recordedTime = (long)recordInterval.TotalSeconds;
			
			lbRecordTime.text = String.Format("{0:D2}:{1:D2}",recordInterval.Minutes,recordInterval.Seconds);
			yield return null;
		}
	}
	
	
	/// <summary>
	/// A recording still running when the scene object goes away is stopped with CHANGE_SCENE.
	/// </summary>
	public void OnDestroy(){
		if(lobi.isCapturing){
			StopRecord(LobiStop.Way.CHANGE_SCENE);
		}
	}
	
	/// <summary>
	/// Reason given to StopRecord; it decides whether the post dialog opens and whether the record
	/// UI is reset.
	/// </summary>
	public struct LobiStop {
		public enum Way {
			NONE 			=   0,
			CHANGE_SCENE 	= 	1,
			TIME_OUT		=	2,
			USER_STOP		=	3,
			MIN_APP			=	4,
		}
		public Way way;
	}
	
	/// <summary>
	/// The festival is refused while a magic is active or fever time runs; otherwise a confirm
	/// dialog opens.
	/// </summary>
	public void UseFestival() {
		if(SingletonMono<MagicManager>.Instance.CurrentMagic != null || TimeManager.Instance.IsFeverTime) {
			UIManager.Instance.ShowDialog(DialogName.UIConversation,new ConversationContent("魔法のお札使用中は百鬼夜行には行けないよ", 0.25f));
		}
		else {
			UIManager.Instance.ShowDialog(DialogName.UIConfirmUseFestival, null);
		}
	}

	/// <summary>
	/// Builds the model shown in the rare-ad popup. It replaces the previous object, parents the
	/// new one under adTsuRoot at zero position and rotation, and removes its tag. Four common lit
	/// shaders are swapped for an unlit lightmap one, then the model goes on layer TSU_DETAIL_MODEL
	/// and adTsuCam is enabled.
	/// </summary>
	public void RandomRenderTsukumonForRareAd() {
		Destroy(adTsuObject);
		randomAdTsu = TsukumonService.RandomUnlockedTsukumon(true);
		adTsuObject = SingletonMono<ResManager>.Instance.LoadCharacterORG(randomAdTsu.ResourceId);
		adTsuObject = Instantiate(adTsuObject) as GameObject;
		adTsuObject.transform.parent = adTsuRoot;
		adTsuObject.transform.localPosition = Vector3.zero;
		adTsuObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		adTsuObject.tag = "Untagged";
		
		Shader vertexLit = Shader.Find("Mobile/VertexLit");
		Shader diffuse = Shader.Find("Mobile/Diffuse");
		Shader lDiffuse = Shader.Find("Diffuse");
		Shader specular = Shader.Find("Mobile/Specular");
		
		Renderer[] rens = adTsuObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer ren in rens) {
			Shader shader = ren.material.shader;
			if(shader == vertexLit || shader == diffuse || shader == lDiffuse || shader == specular) {
				ren.material.shader = Shader.Find("Mobile/Unlit (Supports Lightmap)");
			}
		}
		GameUtil.SetLayer(adTsuObject, "TSU_DETAIL_MODEL");
		adTsuCam.SetActive(true);
	}
	
	/// <summary>
	/// OnLevelWasLoaded raises this when a reachable room has not been visited yet.
	/// </summary>
	public void ShowNewRoomNoti(bool show) {
		newRoomNoti.SetActive(show);
	}
}
