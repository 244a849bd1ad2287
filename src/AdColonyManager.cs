/*
 * Plays AdColony rewarded videos (V4VC) for the Android zone and handles their results. Initialize
 * registers the SDK callbacks and configures the SDK. PlayV4VCAd mutes the background music and
 * plays the ad. OnV4VCResult restores the music, flags a reward on success, logs an analytics
 * event and bumps the saved view count. soundVol carries the volume from the play call to the
 * callback.
 */
using UnityEngine;

public class AdColonyManager : SingletonMono<AdColonyManager> {
    private float soundVol;

    private string ZONE_ID_ADR = "YOUR_ADCOLONY_ZONE_ID_ANDROID";
    private string ZONE_ID_IOS = "YOUR_ADCOLONY_ZONE_ID_IOS";

    private string APP_ID_IOS = "YOUR_ADCOLONY_APP_ID_IOS";
    private string APP_ID_ADR = "YOUR_ADCOLONY_APP_ID_ANDROID";
	
	private string zoneID = string.Empty;
	
	private void Awake() {
		// Keeps the manager alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}
	
	private void Start () {
		Initialize();
	}
	
	public void Initialize() {
		// The callbacks are set before Configure, so SDK results are routed to this instance.
		AdColony.OnVideoFinished = OnVideoFinished;
		AdColony.OnV4VCResult = OnV4VCResult;

		AdColony.Configure("version:1.0,store:google", APP_ID_ADR, new string[] { ZONE_ID_ADR });
	}
	
	public void PlayV4VCAd(bool prePopup, bool postPopup) {
		// The volume is saved before muting. It is restored either in the unavailable branch below
		// or in OnV4VCResult.
		soundVol = AudioManager.Instance.BGMSource.volume;
		AudioManager.Instance.BGMSource.volume = 0;

		zoneID = ZONE_ID_ADR;
		if (AdColony.IsV4VCAvailable(zoneID)) {
			Logger.d("Play AdColony V4VC Ad");
			// prePopup chooses OfferV4VC over ShowV4VC, and postPopup is passed through unchanged
			// to either call.
			if (prePopup) {
				AdColony.OfferV4VC(postPopup, zoneID);
			}
			else {
				AdColony.ShowV4VC(postPopup, zoneID);
			}
		}
		else {
			Logger.d("V4VC Ad Not Available");
			UIManager.Instance.ShowDialog(DialogName.RewardError, null);
			UIManager.Instance.HideDialog(DialogName.UIShop, null);
			AudioManager.Instance.BGMSource.volume = soundVol;
		} 
	}
	
	private void OnVideoFinished(bool ad_was_shown) {
		Logger.d("On Video Finished");
	}
	
	
	private void OnV4VCResult(bool success, string name, int amount) {
		// The volume is restored whether or not the ad succeeded.
		AudioManager.Instance.BGMSource.volume = soundVol;

		if (success) {

			UIShopHandler.readyReceiveReward = true;

			// The reward flag is set both on the static shop field and in the saved config.
			GameConfig.Instance.readyReceiveReward = true;
			GameConfig.Instance.Save("ready_receive_reward", "on");

			UIShopHandler.Instance.festivalPackage.Show();

		}
		else {
			Logger.w("V4VC FAILED!");
		}

		// The label and the metric use viewVadTimes before the increment below. The count is
		// incremented even when the ad fails.
		EventHitBuilder hitBuilder = new EventHitBuilder()
			.SetEventCategory("View Video Ads")
				.SetEventAction("ad_" + zoneID)
				.SetEventLabel(GameConfig.Instance.viewVadTimes.ToString())
				.SetEventValue(amount)
				.SetCustomDimension(1, Navigator.CurrentSceneName)
				.SetCustomDimension(4, UserInfoService.GetIdString())
			
				.SetCustomMetric(3, GameConfig.Instance.viewVadTimes.ToString());//3 -  количество просмотра видео на пользователя

		GAv3.getInstance().LogEvent(hitBuilder);

		GameConfig.Instance.viewVadTimes++;
		GameConfig.Instance.Save("view_vad_times", GameConfig.Instance.viewVadTimes);
	}
}
