/*
 * A prompt dialog with three actions. Close only hides it. NeverShowAgain logs an analytics event
 * and turns the prompt off in GameConfig. Review sets IsReview, may set a one-time reward flag,
 * and opens a market URL. Every action hides through a 0.35 second delay guarded by readyHide,
 * which OnBeginShow resets.
 */
using UnityEngine;

public class UIReviewHandler : GUIBaseDialogHandler {
	private static bool isReview = false;
	private bool readyHide = false;
	public static string reviewSource;

	public static bool IsReview {
		get {
			return isReview;
		}
		set {
			isReview = value;
		}
	}

	public override void OnBeginShow(object parameter) {
		// The show parameter is kept as the event label for NeverShowAgain, and isReview is
		// cleared each time the dialog opens.
		reviewSource = parameter.ToString();
		readyHide = false;
		isReview =false;
	}	

	public void Close() {
		if(readyHide) {
			return;
		}
		DelayHide();
	}


    public void NeverShowAgain()
    {
        if (readyHide) {
            return;
		}
	
		// Custom dimension 1 gets the scene name and dimension 4 the user id string.
		GAv3.getInstance().LogEvent(new EventHitBuilder()
		                            .SetEventCategory("Review Popup")
		                            .SetEventAction("Stop Popup")
		                            .SetEventLabel(reviewSource)
		                            .SetCustomDimension(1, Navigator.CurrentSceneName)
		                            .SetCustomDimension(4, UserInfoService.GetIdString()));
        SingletonMono<GameConfig>.Instance.OffReviewApp();
        DelayHide();
    }

    public void Review()
    {
		if(readyHide) {
			return;
		}

		isReview = true;
		// The reward flag is set at most once, and only if not already reviewed, not isApply, and
		// rewards are enabled. It is saved as is_reviewed and passed on through the Navigator
		// parameter review.
		if(!SingletonMono<GameConfig>.Instance.isReviewed && !SingletonMono<GameConfig>.Instance.isApply && SingletonMono<GameConfig>.Instance.isReviewReward) {
			SingletonMono<GameConfig>.Instance.isReviewed = true;
			SingletonMono<GameConfig>.Instance.Save("is_reviewed", "on");
			Navigator.SetParams("review", "true");
		}
		
		Application.OpenURL("market://details?id=YOUR_PACKAGE_NAME");
		DelayHide();
	}
	
	private void Hide() {
		UIManager.Instance.HideDialog(DialogName.UIReview);
	}
	
	private void DelayHide() {
		readyHide = true;
		Invoke("Hide", 0.35f);
	}
}
