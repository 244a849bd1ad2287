/*
 * A floating collectible point in the UI. On start it picks a random render texture, and after
 * half a second it begins bobbing up and down. A click, or dragging a pressed pointer over it,
 * starts CollectAnim. CollectAnim stops the bobbing, shakes the point, flies it to the PointTarget
 * and credits it through UserInfoUI. In the tutorial, collecting does nothing until the get-point
 * tip shows, and the tip is hidden once no Point-tagged objects remain.
 */
using UnityEngine;
using System.Collections;

public class Point : MonoBehaviour
{
    public RenderTexture[] renderTextures;
    public UITexture uiTexture;

    private bool collected = false;

    IEnumerator Start()
    {
        uiTexture.mainTexture = renderTextures[Random.Range(0, renderTextures.Length)];
        yield return new WaitForSeconds(0.5f);
        HeartIdle();
    }

    void OnClick()
    {
        if (Navigator.CurrentScene == Scene.Tutorial && !ManualSingletonMono<TutorialController>.Instance.getPointTip.activeSelf)
        {
            return;
        }

        // collected is set before CollectAnim's first yield, so a second click or Update in the
        // same frame cannot start it again.
        if (!collected)
        {
            StartCoroutine(CollectAnim());
        }
    }

    void Update()
    {
        if (ManualSingletonMono<UserInfoUI>.Instance == null)
        {
            return;
        }

        if (Navigator.CurrentScene == Scene.Tutorial && !ManualSingletonMono<TutorialController>.Instance.getPointTip.activeSelf)
        {
            return;
        }

        if (!collected)
        {
            // Collecting by dragging works because NGUI's last hit under a held pointer counts.
            // The collider is then disabled so it is not hit again.
            if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.gameObject == gameObject && Input.GetMouseButton(0))
            {
                collider.enabled = false;
                StartCoroutine(CollectAnim());
            }
        }
    }

    IEnumerator CollectAnim()
    {
        // Set first so Update, OnClick and the Idle loop stop at once; the Idle's last move ends here.
        collected = true;
        // Stopping by name works because HeartIdle started Idle by name. The cancel then stops the
        // tween that is already running.
        StopCoroutine("Idle");
        LeanTween.cancel(gameObject);
        SingletonMono<AudioManager>.Instance.PlaySFX(Audio.GET_POINT, true);

        iTween.ShakeScale(gameObject, Vector3.one, 0.25f);

        yield return new WaitForSeconds(0.25f);

        iTween.Stop(gameObject);
        LeanTween.scale(gameObject, new Vector3(0.25f, 0.25f, 0.25f), 0.75f);
        LeanTween.move(gameObject, ManualSingletonMono<PointTarget>.Instance.transform.position, 0.75f).setEase(LeanTweenType.easeOutCubic);

        // Waits 0.01 seconds longer than the 0.75 second tweens, so they finish before the point
        // is credited.
        yield return new WaitForSeconds(0.76f);
        if (ManualSingletonMono<UserInfoUI>.Instance != null)
        {
            ManualSingletonMono<UserInfoUI>.Instance.CollectPoint();
        }

        LeanTween.cancel(gameObject);

        // The object is not destroyed. It is moved far off-screen, its texture is hidden, and its
        // tag is cleared so the tag search below stops counting it.
        gameObject.transform.localPosition = new Vector3(100000000, 10000000, -10000000);
        gameObject.GetComponent<UITexture>().enabled = false;
        gameObject.tag = "Untagged";


        if (ManualSingletonMono<TutorialController>.Instance != null)
        {
            GameObject[] remainPts = GameObject.FindGameObjectsWithTag("Point");
            if (remainPts == null || remainPts.Length == 0)
                ManualSingletonMono<TutorialController>.Instance.HideGetPointTip();
        }
    }

    public void HeartIdle()
    {
        // Started by name so CollectAnim can stop it with StopCoroutine("Idle").
        StartCoroutine("Idle");
    }

    IEnumerator Idle()
    {
        yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));

        // The start position is one end of the bob, and a point a random 16 to 20 units up or down
        // is the other. Each leg takes 0.5 to 0.75 seconds, and collected is checked only between
        // full cycles.
        Vector3 top = transform.localPosition;
        Vector3 bottom = top;
        if (Random.value > 0.5f)
        {
            top.y += Random.Range(16f, 20f);
        }
        else
        {
            top.y -= Random.Range(16f, 20f);
        }

        while (!collected)
        {
            float moveTime = Random.Range(0.5f, 0.75f);
            LeanTween.moveLocal(gameObject, top, moveTime);
            yield return new WaitForSeconds(moveTime);
            moveTime = Random.Range(0.5f, 0.75f);
            LeanTween.moveLocal(gameObject, bottom, moveTime);
            yield return new WaitForSeconds(moveTime);
        }
    }
}
