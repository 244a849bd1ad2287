/*
 * Shows the Tsukumon collection five entries per page over pages 0 to 7, plus a detail view for
 * one entry. Start caches the name labels, their New markers and the model anchors from child
 * objects named by index. It then either opens the album, when an album navigator parameter is
 * present, or loads page 0. Each page load slides the model row out, rebuilds the five slots and
 * slides the row back in. The detail view hides the list and shows the entry's model and, if
 * unlocked, its souvenir.
 */
using UnityEngine;
using System.Collections;

public class CollectionController : SingletonMono<CollectionController> {
	public const string LOAD_PAGE = "LoadPage";
	public const int NUM_PER_PAGE = 5;
	public const int MAX_PAGE = 7;
	public GameObject[] collectionUI;
	public GameObject[] collectionDetailUI;
	private GameObject tsuDetailModel;
	public Transform tsuDetailModelRoot;
	private GameObject souModel;
	public Transform souModelRoot;

	public CollectionDetailHandler detailHandler;

	public Transform nameRoot;
	public Transform modelRoot;

	public UIButton prevButton;
	public UIButton nextButton;

	public UILabel lblComplete;
	public UILabel lblCompleteName;
	
	private UILabel[] lblNames;
	private GameObject[] newLabels;
	private Transform[] modelsPos;

	public UIExchangeTabs tab;

	private int curPage = 0;

	public const float DIS_APPEAR_TIME = 0.25f;
	public const float APPEAR_TIME = 0.25f;
	private Vector3 DIS_APPEAR_POS = new Vector3(0, -0.5f, 3f);
	private Vector3 APPEAR_POS = new Vector3(0, 0, 1.5f);

	void Start() {
		lblNames = new UILabel[nameRoot.childCount];
		newLabels = new GameObject[nameRoot.childCount];
		// Children are looked up by their index as a name, so child i must be named "i" and hold a
		// child named New.
		for(int i = 0;i < nameRoot.childCount; ++i) {
			Transform t = nameRoot.FindChild(i.ToString());
			lblNames[i] = t.GetComponent<UILabel>();
			newLabels[i] = t.FindChild("New").gameObject;
		}

		modelsPos = new Transform[modelRoot.childCount];
		for(int j = 0; j < modelRoot.childCount; ++j) {
			modelsPos[j] = modelRoot.FindChild(j.ToString());
		}

		if(Navigator.GetParams("album", false) != null) {
			HideCollection();
			AlbumHandler.Instance.ShowWithBackButton(true);
			// The album parameter becomes the replace queue, so slot clicks ask to replace a photo
			// instead of sharing it.
			AlbumHandler.Instance.ReplaceQueue = Navigator.GetParams("album", true) as AlbumItem;
			tab.TabRadar();
		} else {
			tab.TabMagic();
			StartCoroutine(LOAD_PAGE, 0);
			UpdateProgress();
			prevButton.isEnabled = false;
		}
	}

	public void ShowDetail(int tsukumonId) {
		foreach(GameObject o in collectionUI) {
			o.SetActive(false);
		}
		foreach(GameObject d in collectionDetailUI) {
			d.SetActive(true);
		}
		if(tsuDetailModel != null) {
			GameObject.Destroy(tsuDetailModel);
		}
		// The root is turned 180 degrees around Y and the model is placed at zero local position
		// and rotation under it, so the root alone sets the facing.
		tsuDetailModelRoot.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		GameObject tsuPrefab = ResManager.Instance.LoadCharacterORG(TsukumonService.GetTsukumon(tsukumonId).ResourceId);
		tsuDetailModel = GameObject.Instantiate(tsuPrefab) as GameObject;
		tsuDetailModel.GetComponent<TsukumonAnim>().Init(false);
		tsuDetailModel.transform.parent = tsuDetailModelRoot;
		tsuDetailModel.transform.localPosition = Vector3.zero;
		tsuDetailModel.transform.localRotation = Quaternion.Euler(Vector3.zero);
		GameUtil.SetLayer(tsuDetailModel, "TSU_DETAIL_MODEL");

		if(souModel != null) {
			GameObject.Destroy(souModel);
		}

		Tsukumon tsuChar = TsukumonService.GetTsukumon(tsukumonId);
		// A souvenir model is shown only once the souvenir is unlocked. The previous one is
		// destroyed first either way, so a locked souvenir leaves the spot empty.
		if(SouvenirService.IsSouvenirUnlocked(tsuChar.UnlockSouvenirId)) {
			GameObject souPrefab = ResManager.Instance.LoadSouvenir(SouvenirService.GetSouvenir(tsuChar.UnlockSouvenirId).ResourceId);
			souModel = GameObject.Instantiate(souPrefab) as GameObject;
			souModel.transform.parent = souModelRoot;
			souModel.transform.localScale = new Vector3(2, 2, 2);
			souModel.transform.localPosition = Vector3.zero;
			souModel.transform.localRotation = Quaternion.Euler(Vector3.zero);
			GameUtil.SetLayer(souModel, "TSU_DETAIL_MODEL");
		}
		

		detailHandler.Show(TsukumonService.GetTsukumon(tsukumonId));
	}

	public void ShowCollection() {
		foreach(GameObject d in collectionDetailUI) {
			d.SetActive(false);
		}
		foreach(GameObject o in collectionUI) {
			o.SetActive(true);
		}
		lblCompleteName.gameObject.SetActive(true);
	}
	
	void UpdateProgress() {
		// Counts collected entries out of 40, which is 8 pages of 5: 13 entries give 32.5, floored
		// to 32%.
		float progressPercent = Mathf.FloorToInt (100 * (TsukumonService.GetTsukumonCollection ().Count / 40f));
		lblComplete.text = string.Format ("{0}%", progressPercent);
	}

	IEnumerator LoadPage(int page) {
		yield return StartCoroutine (DisAppearTsukumonEffect ());
		// Page p covers ids p*5+1 to p*5+5; page 2 shows ids 11 to 15.
		int id = (page * NUM_PER_PAGE) + 1;
		for(int i = 0; i < NUM_PER_PAGE; i++) {
			// Destroy model
			if(modelsPos[i].childCount > 0) {
				GameObject.Destroy(modelsPos[i].GetChild(0).gameObject);
			}
			// Entries that are not unlocked or not shown in the collection get id -1 and a masked
			// name.
			if(TsukumonService.IsTsukumonUnlocked(id) && TsukumonService.IsShowInCollection(id)) {
				Tsukumon tsu = TsukumonService.GetTsukumon(id);
				lblNames[i].GetComponent<CollectionItem>().SetId(id);
				lblNames[i].text = string.Format("No{0} {1}", id, tsu.Name);
				// Load model
				GameObject obj = ResManager.Instance.LoadCharacterORG(tsu.ResourceId);
				obj = GameObject.Instantiate(obj, modelsPos[i].position, modelsPos[i].rotation) as GameObject;
				obj.GetComponent<TsukumonAnim>().Init(true);
				obj.transform.parent = modelsPos[i];
				obj.transform.localScale = Vector3.one;
				GameUtil.SetLayer(obj, "UI3D");
				// A hunted count of 1 or less marks the entry new, with the marker following the
				// model's lockon child.
				if(TsukumonService.GetUserTsukumon(id).HuntedTimes <= 1) {
					newLabels[i].SetActive(true);
					newLabels[i].GetComponent<Anchor3D>().SetTarget(obj.transform.FindChild("lockon"));
				} else {
					newLabels[i].SetActive(false);
				}
			} else {
				lblNames[i].GetComponent<CollectionItem>().SetId(-1);
				lblNames[i].text  = string.Format("No{0} ????", id);
				newLabels[i].SetActive(false);
			}
			id++;
		}
		yield return StartCoroutine (AppearTsukumonEffect ());
	}

	public void NextPage() {
		// Paging is ignored while the detail view has hidden the list.
		if(!collectionUI[0].activeSelf)
			return;

		// curPage stops at MAX_PAGE, and the next button is disabled there.
		if(curPage < MAX_PAGE) {
			curPage++;
		} else {
			return;
		}

		if(curPage == MAX_PAGE) {
			nextButton.isEnabled = false;
		}
		prevButton.isEnabled = true;
		StopCoroutine(LOAD_PAGE);
		StartCoroutine(LOAD_PAGE, curPage);
	}

	public void PreviousPage() {
		if(!collectionUI[0].activeSelf)
			return;

		if(curPage > 0) {
			curPage--;
		} else {
			return;
		}

		if(curPage == 0) {
			prevButton.isEnabled = false;
		}
		nextButton.isEnabled = true;

		StopCoroutine(LOAD_PAGE);
		StartCoroutine(LOAD_PAGE, curPage);
	}

	IEnumerator DisAppearTsukumonEffect() {
		iTween.Stop (modelRoot.gameObject);
		// Snaps to the shown position before tweening out, then waits for the tween's duration so
		// the rebuild happens once the row is out of view.
		modelRoot.position = APPEAR_POS;
		iTween.MoveTo (modelRoot.gameObject, iTween.Hash (
			"position", DIS_APPEAR_POS,
			"time", DIS_APPEAR_TIME,
			"easetype", "linear"
			));

		yield return new WaitForSeconds (DIS_APPEAR_TIME);
	}

	IEnumerator AppearTsukumonEffect() {
		iTween.Stop (modelRoot.gameObject);
		// Starts from the hidden position so the rebuilt row slides back in over APPEAR_TIME.
		modelRoot.position = DIS_APPEAR_POS;
		iTween.MoveTo (modelRoot.gameObject, iTween.Hash (
			"position", APPEAR_POS,
			"time", APPEAR_TIME,
			"easetype", "linear"
			));

		yield return new WaitForSeconds (APPEAR_TIME);
	}

	public void HideCollection() {
		lblCompleteName.gameObject.SetActive(false);
		foreach(GameObject o in collectionUI) {
			o.SetActive(false);
		}
	}
}
