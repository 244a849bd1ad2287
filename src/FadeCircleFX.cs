/*
 * While enabled, adds a glow under fxRoot every 0.45 seconds. Each glow starts at glowPos, grows
 * to double scale and fades out over one second, then is destroyed, so two or three are alive at
 * once.
 */
using UnityEngine;
using System.Collections;

public class FadeCircleFX : SingletonMono<FadeCircleFX> {

  public GameObject fxRoot;
  public Transform glowPos;
  public GameObject glowFXPrefab;

  void OnEnable() {
    StartCoroutine(StartFX());
  }

  IEnumerator StartFX() {
    while (true) {
      GameObject glow = NGUITools.AddChild(fxRoot, glowFXPrefab);
      StartCoroutine(PlayGlowFX(glow));

      yield return new WaitForSeconds(0.45f);
    }
  }

	IEnumerator PlayGlowFX(GameObject fx) {
    fx.transform.localPosition = glowPos.localPosition;
    TweenAlpha.Begin(fx, 1f, 0);
		TweenScale.Begin(fx, 1f, new Vector3 (2f, 2f, 2f));
    
    yield return new WaitForSeconds(1f);
    
    Destroy(fx);
	}
}
