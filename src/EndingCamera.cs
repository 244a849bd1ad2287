/*
 * Tours the ending characters with the camera, one at a time. FocusCharacter collects the
 * "EndingCamPos" markers, orders them by the number in each marker's parent name and then for each
 * marker spawns that character, drops it to the ground, moves the camera onto the marker and shows
 * the character's name. Update keeps SmoothLookAt aimed at the current spawned character. When the
 * tour ends, the scene advances from EndingRM to EndingRK to EndingRE to FinalEnding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndingCamera : SingletonMono<EndingCamera> {

	Transform mTrans;
	Transform curTarget;

	SmoothLookAt lookAt;

	void Start () {
		mTrans = transform;
		lookAt = GetComponent<SmoothLookAt>();
		StartCoroutine(FocusCharacter());
	}

	IEnumerator FocusCharacter () {
		GameObject[] objs = GameObject.FindGameObjectsWithTag("EndingCamPos");
		List<GameObject> listObj = new List<GameObject>(objs.Length);
		foreach (GameObject obj in objs) {
			listObj.Add(obj);
		}

		// Parent names are parsed as integers so the order is numeric; names "1", "10" and "2"
		// sort as 1, 2, 10. A parent name that is not an integer makes int.Parse throw.
		listObj.Sort(
			delegate(GameObject x, GameObject y) {
				return Comparer<int>.Default.Compare(int.Parse(x.transform.parent.name), int.Parse(y.transform.parent.name));
			}
		);

		foreach (GameObject obj in listObj) {

			// Only one character exists at a time; the previous one is destroyed before the next
			// is spawned.
			if (curTarget != null) {
				Destroy(curTarget.gameObject);
			}

			Transform parent = obj.transform.parent;
			int id = int.Parse(parent.name);
			int resId = TsukumonService.GetTsukumon(id).ResourceId;
			GameObject tsuPrefab = SingletonMono<ResManager>.Instance.LoadCharacterORG(resId);
			GameObject tsu =  Instantiate(tsuPrefab, parent.position, parent.rotation) as GameObject;
			RaycastHit hit = new RaycastHit();
			// Places the character where the downward ray from its marker's parent hits. With no
			// hit, it stays at the parent's position.
			if (Physics.Raycast(parent.position,-Vector3.up, out hit)) {
				tsu.transform.position = hit.point;
			}
			curTarget = tsu.transform;

			// Ids 11 and 35 are spawned at 0.7 scale; every other id keeps the prefab's scale.
			if (id == 11 || id == 35) {
				tsu.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
			}

			Focus (obj.transform);
			string name  = TsukumonService.GetTsukumon(id).Name;

			// Both branches show the same name dialog; id 1 is held for 2.5 seconds and every
			// other id for 2 seconds.
			if (id == 1) {
				UIManager.Instance.ShowDialog(DialogName.UIConversation, 
				                              new ConversationContent( 
				                                                  name, 
				                                                  0.25f));
				yield return new WaitForSeconds (2.5f);
			} else {
				UIManager.Instance.ShowDialog(DialogName.UIConversation, 
				                              new ConversationContent( 
				                                                  name, 
				                                                  0.25f));
				yield return new WaitForSeconds (2f);
			}
		}

		// Any scene other than these three loads nothing, so the tour stops on the last character.
		if (Navigator.CurrentSceneName == Scene.EndingRM.ToString()){
			Navigator.LoadScene(Scene.EndingRK);
		} else if (Navigator.CurrentSceneName == Scene.EndingRK.ToString()) { 
			Navigator.LoadScene(Scene.EndingRE);
		} else if (Navigator.CurrentSceneName == Scene.EndingRE.ToString()) {
			Navigator.LoadScene(Scene.FinalEnding, new object[] { "continue_ending", "true" });
		}
	}

	public void Focus (Transform target) {
		mTrans.position = target.position;
		mTrans.rotation = target.rotation;
	}

	void Update () {
		if (curTarget != null) {
			lookAt.target = curTarget;
		}
	}
}
