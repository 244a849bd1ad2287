using UnityEngine;
using System.Collections;

public class AutoReposition : MonoBehaviour {

	UIPanel panel;

    IEnumerator Start()
    {
        panel = GetComponent<UIPanel>();

        // Keeps the panel nearly invisible while NGUI works out the clipping and the scroll view
        // repositions.
        panel.alpha = 0.00001f;

        yield return new WaitForSeconds(0.01f); // need yield a small amount of time to wait NGUI calculate panel's clipping region

        GetComponent<UIScrollView>().ResetPosition(); // move result Rect first (even out of clipping region)

        yield return StartCoroutine(Tween());  // shows panel after resulted done
    }

    IEnumerator Tween()
    {
        // Tweens an integer from 0 to 100 over 0.5 s, and the callback maps it to alpha 0 to 1.
        // For example, 50 gives 0.5.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 100, "time", 0.5f, "onupdate", "tweenOnUpdateCallBack"));

        yield return new WaitForSeconds(0.5f);
    }

    void tweenOnUpdateCallBack(int newValue)
    {
        panel.alpha = newValue * 1f / 100f;
    }
}
