using UnityEngine;

public class AlphaLoop : MonoBehaviour {
  public GameObject target;
  public float     min;
  public float      max = 1.0f;
  public float duration = 0.1f;
  float            curTime;
  bool             reset;
  // Use this for initialization
  void Start() {
    if (target == null) {
      target = this.gameObject;
    }
    Tween();
  }


  public void Tween() {
    // Fades to min, then Reset fades back to max. Each callback starts the next tween, so the
    // pulse loops forever.
    TweenAlpha tween = TweenAlpha.Begin(target, duration, min);

    // Begin hands back the tween already on the target, so each handler runs once and is dropped;
    // a kept one would fire again next to the other on every finish.
    EventDelegate.Add(tween.onFinished, Reset, true);
  }

  public void Reset() {
    TweenAlpha tween = TweenAlpha.Begin(target, duration, max);

    EventDelegate.Add(tween.onFinished, Tween, true);
  }
}
