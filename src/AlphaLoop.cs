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

    // A new handler is added on every pass. Begin may hand back the tween already on the target,
    // so handlers can pile up.
    EventDelegate.Add(tween.onFinished, Reset);
  }

  public void Reset() {
    TweenAlpha tween = TweenAlpha.Begin(target, duration, max);

    EventDelegate.Add(tween.onFinished, Tween);
  }
}
