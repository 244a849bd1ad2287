/*
 * Shows the detail panel for one collection entry and handles taps on its model and the screenshot
 * button. Show fills the labels from TsukumonService and SouvenirService, switches between the
 * unlocked and locked souvenir views, scales both models to the screen shape and hides hideObjs,
 * which Hide brings back. Tapping the model swaps in the detail model and disables disableObjs. A
 * drag sets iNeedReset, so the next tap on the detail model re-enables those colliders instead of
 * closing it. Screenshot hides "LeftPanel", captures at the end of the frame, restores the panel
 * and opens the screenshot dialog, with canCapture blocking overlapping runs.
 */
using UnityEngine;
using System.Collections;

public class CollectionDetailHandler : MonoBehaviour {
	
	public UILabel lblName;
	public UILabel lblPt;
	public UILabel lblHuntedTimes1;
	public UILabel lblHuntedTimes2;
	public UILabel lblTargetHuntedTimes;
	public UILabel lblDesciption;
	public UILabel lblSouCounter;
	public UILabel lblSouName;
	public GameObject souHash;
	public GameObject shotButton;
	
	public Transform tusModel;
	public Transform tusModelDetail;
	
	public Collider[] disableObjs;
	public GameObject[] hideObjs;
	public GameObject souRoot;
	
	private GameObject leftPanel;
	private bool iNeedReset;
	private bool canCapture = true;
	
	/// <summary>
	/// Assumes GetUserTsukumon returns a record for the id, since HuntedTimes is read from it
	/// without a null check.
	/// </summary>
	public void Show (Tsukumon tsukumon) {
		
		// Record 40 hides the whole souvenir section; every other id shows it.
		if (tsukumon.Id == 40) {
			souRoot.SetActive(false);
		} else {
			souRoot.SetActive(true);
		}
		
		UserTsukumon userTsukumon = TsukumonService.GetUserTsukumon (tsukumon.Id);
		Souvenir relatedSou =  SouvenirService.GetSouvenir (tsukumon.UnlockSouvenirId);
		lblName.text = string.Format ("No.{0} {1}", tsukumon.Id, tsukumon.Name);
		lblDesciption.text = tsukumon.Desciption;
		lblPt.text = string.Format("{0} pt", tsukumon.Point);
		lblHuntedTimes1.text = string.Format ("{0}　回", userTsukumon.HuntedTimes);
		
		// Unlocked shows only the souvenir name and hides souHash; locked clears the name and
		// shows the hunted count, the target count and how many more finds unlock it.
		if (SouvenirService.IsSouvenirUnlocked (tsukumon.UnlockSouvenirId)) {
			lblSouName.text = SouvenirService.GetSouvenir (tsukumon.UnlockSouvenirId).Name;
			lblSouCounter.text = string.Empty;
			lblHuntedTimes2.text = string.Empty;
			lblTargetHuntedTimes.text = string.Empty;
			souHash.SetActive (false);
		} else {
			lblHuntedTimes2.text = userTsukumon.HuntedTimes.ToString ();
			
			// With no souvenir record the target label keeps whatever text it had before.
			if (relatedSou != null)
				lblTargetHuntedTimes.text = relatedSou.ConditionNum.ToString ();
			
			lblSouCounter.text = string.Format ("[000000]あと[FF0000]{0}[-]体発見でおみやげ出現",SouvenirService.GetRemainTimesToUnlock (tsukumon.Id));
			lblSouName.text = string.Empty;
			souHash.SetActive (true);
		}
		
		// Example: 1024x768 gives 1.333, so the models scale to 0.5 and 0.6; 960x640 gives 1.5, so
		// 0.8 and 0.9; 1136x640 gives 1.775, which takes the empty branch and keeps the current
		// scales.
		float aspectRatio = (float)Screen.width / (float)Screen.height;
		
		if (aspectRatio <= 1.34f) {
			tusModel.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
			tusModelDetail.localScale = new Vector3(0.6f,0.6f,0.6f);
		} else if ( aspectRatio <= 1.5f) { 
			tusModel.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
			tusModelDetail.localScale = new Vector3(0.9f,0.9f,0.9f);
		} else if ( aspectRatio <= 1.52f) {
			tusModel.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
			tusModelDetail.localScale = new Vector3(0.9f,0.9f,0.9f);
		} else {
		}
		
		foreach (GameObject go in hideObjs) {
			go.SetActive (false);
		}
	}
	
	public void Hide () {
		SingletonMono<CollectionController>.Instance.ShowCollection();
		foreach (Collider col in disableObjs )
			col.enabled = true;
		
		foreach (GameObject go in hideObjs)
			go.SetActive(true);
	}
	
	public void Screenshot () {
		if (!canCapture)
			return;
		
		if (UIManager.Instance.ShowingDialogList.Contains(DialogName.UIScreenshot)) {
			return;
		}
		
		// Cleared here and set again only at the end of DelayShowScreenshot, so repeated presses
		// during the capture do nothing.
		canCapture = false;
		
		leftPanel = GameObject.Find("LeftPanel");
		if (leftPanel != null) {
			leftPanel.SetActive(false);
		}
		
		StartCoroutine(DelayShowScreenshot());
	}

	IEnumerator DelayShowScreenshot() {
		
		// Waiting for the end of the frame lets the frame render without LeftPanel before the
		// capture is taken.
		yield return new WaitForEndOfFrame();
		ScreenshotManager.TakeScreenShot();
		yield return new WaitForSeconds(0.5f);
		
		if (leftPanel != null) {
			leftPanel.SetActive(true);
		}
		UIManager.Instance.ShowDialog(DialogName.UIScreenshot, null);
		
		canCapture = true;
	}
	
	public void OnDragModelDetail () {
		iNeedReset = true;
	}
	
	//TAP Model
	public void OnTapModel () {
		if (UIManager.IsDialogShowing(DialogName.UIScreenshot))
			return;
		
		foreach (Collider col in disableObjs )
			col.enabled = false;
		
		foreach (GameObject go in hideObjs)
			go.SetActive(false);
		
		tusModel.gameObject.SetActive(false);
		tusModelDetail.gameObject.SetActive(true);
	}
	
	//ON TAP MODEL'S DETAIL
	public void OnTapModelDetail () {
		// After a drag, the first tap only restores the colliders and clears the flag; a later tap
		// with no drag goes back to the small model.
		if ( !iNeedReset ) { 
			tusModelDetail.gameObject.SetActive (false);
			tusModel.gameObject.SetActive (true);
		} else {
			foreach (Collider col in disableObjs )
				col.enabled = true;
			iNeedReset = false;
		}
	}
}
