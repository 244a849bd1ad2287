/*
 * Fades its own object's alpha. Each method first snaps alpha with a zero-length tween, so the
 * fade starts from a known value.
 */
using UnityEngine;

public class FadeCover : SingletonMono<FadeCover> {

  public void FadeIn() {
    TweenAlpha.Begin(this.gameObject, 0, 0);
    TweenAlpha.Begin(this.gameObject, 0.45f, 1f);
  }
  public void FadeOut() {
    TweenAlpha.Begin(this.gameObject, 0, 1);
    TweenAlpha.Begin(this.gameObject, 0.25f, 0);
    Invoke("HideCover", 0.25f);
  }

  public void HideCover() {
    TweenAlpha.Begin(this.gameObject, 0, 0.5f);
    UIManager.Instance.ShowCover(false);
  }
}
