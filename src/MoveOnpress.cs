/*
 * Moves the target by moveOffset while pressed and tweens it back on release. Both tweens aim at
 * points worked out from the position saved in Start, so repeated presses don't add up.
 */
using UnityEngine;

public class MoveOnpress : MonoBehaviour {
  public  GameObject target;
  public Vector3 moveOffset = new Vector3(0, -6, 0);
  public float duration = 0.1f;
  Vector3 orgPos;
  // Use this for initialization
  void Start () {
    if (target == null) {
      target = this.gameObject;
    }
    orgPos = target.transform.localPosition; 
  }

  void OnPress(bool press) {
    if (press) {
      TweenPosition.Begin (target, duration, new Vector3 (orgPos.x + moveOffset.x, orgPos.y + moveOffset.y, orgPos.z + moveOffset.z));
    } else {
      TweenPosition.Begin (target, duration, orgPos);
    }
  }
}
