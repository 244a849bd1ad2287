/*
 * Wraps the video recording bridge. Start registers two observers against a receiver name, and
 * StartCapturing applies capture settings before it begins recording. The stop, support, post,
 * play and snap calls pass straight through to the bridge. The callback methods log what they
 * receive, but DismissingPostVideoViewCallback also parses the posting result as JSON and sends an
 * analytics event. That event is either a cancel, or an SNS share labelled with the first flagged
 * network and carrying a persisted share count.
 */
using Kayac.Lobi.SDK;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Lobi record adapter.
/// </summary>
public class LobiRecordAdapter
{
	/// <summary>
	/// Start the specified name.
	/// </summary>
	/// <param name="name">Name.</param>
	public static void Start(string name)
	{
        // This only logs the sign-in state; the observers are registered whether or not the user
        // is signed in.
        Logger.d("IsSignedIn() = " + (LobiCoreBridge.IsSignedIn() ? "true" : "false"));

		/* マイクが使用不可能な場合通知する */
        LobiRecBridge.RegisterMicEnableErrorObserver(name, "MicEnableErrorCallback");		
		
		/* 録画をキャンセルした場合の通知 */
        LobiRecBridge.RegisterDismissingPostVideoViewNotification(name, "DismissingPostVideoViewCallback");
	}

	/// <summary>
	/// 録画をスタートする
	/// </summary>
    public static void StartCapturing()
    {
        Logger.d("StartCapturing...");


        // The settings come before StartCapturing so the new capture begins with them; the mix
        // favours the microphone at full level, with game sound at a fifth of its level.
        LobiRecBridge.SetMicEnable(true);           /* マイクを有効にする */
        LobiRecBridge.SetMicVolume(1.0f);           /* マイクの音量 0.0 ~ 1.0 */
        LobiRecBridge.SetGameSoundVolume(0.2f);     /* ゲーム音の音量  0.0 ~ 1.0 */
        LobiRecBridge.SetPreventSpoiler(false);     /* Trueの場場合、ネタバレ防止イメージ画像化 */
        LobiRecBridge.SetCapturePerFrame(2);        /* 2フレームに取る */
        LobiRecBridge.StartCapturing();             /* 撮影開始 */
    }

	/// <summary>
	/// 録画をストップする
	/// </summary>
    public static void StopCapturing()
    {
        Logger.d("StopCapturing");
        LobiRecBridge.StopCapturing();              /* 撮影終了 */
    }

	/// <summary>
	/// ロビリック素材が使用OKかどうか
	/// </summary>
	/// <returns><c>true</c>, if supported was ised, <c>false</c> otherwise.</returns>
    public static bool IsSupported()
    {
        // The bridge is queried twice, once for the log and once for the result, so the logged
        // value and the returned value come from separate calls.
        Logger.d("IsSupported() = " + (LobiRecBridge.IsSupported() ? "true" : "false"));
        return LobiRecBridge.IsSupported();
    }

	/// <summary>
	/// 投稿する
	/// </summary>
	/// <param name="title">Title.</param>
	/// <param name="postDescription">Post description.</param>
    public static void PresentLobiPost(string title, string postDescription)
    {
        // Passes 0 and an empty string as the third and fourth arguments, and a fixed JSON string
        // as the last.
        LobiRecBridge.PresentLobiPost(title, postDescription, 0, string.Empty, "{\"type\":\"sample video\",\"game_engine\":\"unity\"}");
    }

	/// <summary>
	/// 再生面に移動する
	/// </summary>
    public void PresentLobiPlay()
    {
        LobiRecBridge.PresentLobiPlay();
    }

	/// <summary>
	/// 録画見れながらスマフォ画面に映すかどうか
	/// </summary>
	/// <param name="name">Name.</param>
    public void Snap(string name)
    {
        // The second argument names the callback method and matches SnapCallback below, so the
        // string and the method name must be kept in step.
        LobiRecBridge.Snap(name, "SnapCallback");
    }

	/// <summary>
	/// フェースカメラを写すかどうか
	/// </summary>
	/// <param name="name">Name.</param>
    public void SnapFace(string name)
    {
        LobiRecBridge.SnapFace(name, "SnapFaceCallback");
    }

	/// <summary>
	/// マイクの状態
	/// </summary>
	/// <param name="name">Name.</param>
    public void IsMicEnabled(string name)
    {
        LobiRecBridge.IsMicEnabled(name, "IsMicEnabledCallback");
    }

    void StopCapturingCallback(string message)
    {
        Logger.d("StopCapturingCallback");
        Logger.d(message);
    }

    void SnapCallback(string message)
    {
        Logger.d("SnapCallback");
        Logger.d(message);
    }

    void SnapFaceCallback(string message)
    {
        Logger.d("SnapFaceCallback");
        Logger.d(message);
    }

    void IsMicEnabledCallback(string message)
    {
        Logger.d("IsMicEnabledCallback");
        Logger.d(message);
    }

	/// <summary>
	/// マイク利用不可の通知
	/// </summary>
	/// <param name="message">Message.</param>
    void MicEnableErrorCallback(string message)
    {
		Logger.d("micEnableError");
	}

	/// <summary>
	/// 録画をキャンセルした場合の通知
	/// </summary>
	/// <param name="message">Message.</param>
    void DismissingPostVideoViewCallback(string message)
    {
		// A null or empty message skips parsing and analytics, and then only the log at the end
		// runs.
		if (!string.IsNullOrEmpty(message)) {
			// The message must be a JSON object, and every key read below goes through int.Parse,
			// so a missing key or a non-integer value throws.
			Dictionary<string, object> postResult = Json.Deserialize(message) as Dictionary<string, object>;

			int try_post = int.Parse(postResult["try_post"].ToString());
			// Any value other than 1 is sent as a cancel event; only 1 counts as a share.
			if (try_post != 1) {
				/* キャンセルボタンが押されてた場合に */
				GAv3.getInstance ().LogEvent(new EventHitBuilder ()
				                             .SetEventCategory ("Video")
				                             .SetEventAction ("Cancel Video")
				                             .SetEventValue (RoomManager.recordedTime)     
				                             .SetCustomDimension (1, Navigator.CurrentSceneName)     
				                             .SetCustomDimension (4, UserInfoService.GetIdString ())
				                             );
			} else {
				// The share count is incremented and saved before the event, so the metric sent
				// below includes this share; for example, a stored 3 becomes 4 and 4 is reported.
				SingletonMono<GameConfig>.Instance.shareSNSTimes++;
				SingletonMono<GameConfig>.Instance.Save ("share_sns_times", SingletonMono<GameConfig>.Instance.shareSNSTimes);

				int twitter_share = int.Parse(postResult["twitter_share"].ToString());
				int facebook_share = int.Parse(postResult["facebook_share"].ToString());
				int youtube_share = int.Parse(postResult["youtube_share"].ToString());
				int nicovideo_share = int.Parse(postResult["nicovideo_share"].ToString());
				string label = string.Empty;

				// Only the first flag equal to 1 sets the label, checked in the order twitter,
				// facebook, youtube, nicovideo. If both twitter and youtube are 1 the label is
				// Twitter, and if none is 1 the label stays empty.
				if (twitter_share == 1) {
					label = "Twitter";
				} else if (facebook_share == 1) {
					label = "Facebook";
				} else if (youtube_share == 1) {
					label = "Youtube";
				} else if (nicovideo_share == 1) {
					label = "Nicovideo";
				}

				/* ビデオ撮影に成功した場合に */
				GAv3.getInstance ().LogEvent(new EventHitBuilder ()
				                             .SetEventCategory ("Video")
				                             .SetEventAction ("Share on SNS")
				                             .SetEventLabel (label)
				                             .SetEventValue (RoomManager.recordedTime)     
				                             .SetCustomDimension (1, Navigator.CurrentSceneName)     
				                             .SetCustomDimension (4, UserInfoService.GetUserInfo().Level.ToString())
				                             .SetCustomMetric (1, SingletonMono<GameConfig>.Instance.shareSNSTimes.ToString())
				                             );
			}
		}
		// The raw message is logged on every path, including null or empty ones.
		Logger.d(message);
	}
	
    /// <summary>
    /// Only logs the app-link data it receives.
    /// </summary>
    void SetAppLinkListenerCallback(string data)
    {
        /* アプリ間連携 */
        Logger.d("get data from lobi chat applink:");
        Logger.d(data);
    }
}
