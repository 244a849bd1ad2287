using UnityEngine;

public class OnClickTrigger : MonoBehaviour {

  public GameObject[] activeOnClick;
  public GameObject[] hideOnClick;

  /// <summary>
  /// Hiding runs before activating, so an object listed in both arrays ends up active.
  /// </summary>
  void OnClick() {
    foreach(GameObject hideObj in hideOnClick) {
      hideObj.SetActive(false);
    }

    foreach(GameObject activeObj in activeOnClick) {
      activeObj.SetActive(true);
    }
  }
}
