using UnityEngine;
using System.Collections;

public class MoveLoop : MonoBehaviour {
  public  GameObject target;
  public Vector3 moveOffset = new Vector3(0, -6, 0);
  public float duration = 0.1f;
  Vector3 orgPos;
  public float delay;
  // Use this for initialization
  IEnumerator Start() {
    if (target == null) {
      target = this.gameObject;
    }
    // The rest position is taken before the delay, so the target should not move during that wait.
    orgPos = target.transform.localPosition; 
    yield return new WaitForSeconds(delay);
    // Loops between orgPos and orgPos plus moveOffset forever. With the defaults it dips 6 units
    // down and back every 0.2 s.
    Move();
  }

  public void Move() {
    TweenPosition tween = TweenPosition.Begin(target, duration, new Vector3(orgPos.x + moveOffset.x, orgPos.y + moveOffset.y, orgPos.z + moveOffset.z));

    // One shot each: the tween is shared, and a kept handler would fire next to the other.
    EventDelegate.Add(tween.onFinished, Reset, true);
  }

  public void Reset() {
    TweenPosition tween = TweenPosition.Begin(target, duration, orgPos);

    EventDelegate.Add(tween.onFinished, Move, true);
  }
}
