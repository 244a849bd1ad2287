using UnityEngine;
using System.Collections;

/// <summary>
/// One dialog of the UIManager, named by dialogName. Its content (the prefab holding the dialog's
/// GUIBaseDialogHandler and widgets) is loaded as its child when the dialog shows and destroyed when
/// it has hidden, so a dialog opens fresh each time and a dialog object has children only while its
/// dialog is up.
/// </summary>
public class GUIDialogBase : MonoBehaviour
{
    public enum GUIPanelStatus
    {
        Invalid = 0,
        Showing = 1,
        Showed = 2
    }

    /// <summary>Seconds the content takes to fade in or out when shown with the effect.</summary>
    public const float EFFECT_TIME = 0.25f;

    public DialogName dialogName;
    public GameObject prefab;
    public bool useBlackBolder;

    public GUIDialogBase.GUIPanelStatus status;

    /// <summary>The order of showing: the dialog shown last has the highest.</summary>
    public int layer;

    /// <summary>The depth of the content's panel, above the UIManager's sortOrder.</summary>
    public int saveLayer;

    /// <summary>The loaded content; null while the dialog is not loaded.</summary>
    public GameObject guiControlLocation;

    private GUIBaseDialogHandler handler;
    /// <summary>The fade-out of the last hide, while it runs.</summary>
    private Coroutine fadeOut;
    private static int lastLayer;

    public void TryLoad()
    {
        if (guiControlLocation != null || prefab == null)
            return;
        guiControlLocation = NGUITools.AddChild(gameObject, prefab);
        guiControlLocation.SetActive(false);
        handler = guiControlLocation.GetComponentInChildren<GUIBaseDialogHandler>(true);
    }

    /// <summary>
    /// Shows the dialog unless it is up already or has no content; the handler's OnBeginShow gets
    /// the parameter.
    /// </summary>
    public bool TryShow(bool showBorder, bool isEffect, object param)
    {
        if (status != GUIPanelStatus.Invalid)
            return false;
        // A fade-out still running ends here: its content goes, and this show loads fresh content.
        if (fadeOut != null)
        {
            StopCoroutine(fadeOut);
            guiControlLocation.SetActive(false);
            Unload();
        }
        TryLoad();
        if (guiControlLocation == null)
            return false;

        UIManager manager = GetComponentInParent<UIManager>();
        layer = ++lastLayer;
        saveLayer = manager.sortOrder + 2 * layer;
        UIPanel panel = guiControlLocation.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.depth = saveLayer;
            panel.alpha = isEffect ? 0f : 1f;
        }
        status = GUIPanelStatus.Showing;
        guiControlLocation.SetActive(true);
        if (isEffect)
        {
            TweenAlpha.Begin(guiControlLocation, EFFECT_TIME, 1f);
            StartCoroutine(Showed());
        }
        else
        {
            status = GUIPanelStatus.Showed;
        }
        if (useBlackBolder && showBorder)
            manager.CheckShowBorder();
        if (handler != null)
            handler.OnBeginShow(param);
        // A handler that hid its dialog while showing it (nothing to show) leaves it unshown.
        return status != GUIPanelStatus.Invalid;
    }

    IEnumerator Showed()
    {
        yield return new WaitForSeconds(EFFECT_TIME);
        status = GUIPanelStatus.Showed;
    }

    /// <summary>
    /// Hides the dialog if it is up: it leaves the showing list, the handler's OnBeginHide gets the
    /// parameter, then the content fades out and is destroyed (at once when immediate). A handler
    /// that shows its dialog again from OnBeginHide (a conversation chaining its next line) keeps
    /// the content.
    /// </summary>
    public void Hide(object param, bool immediate)
    {
        if (status == GUIPanelStatus.Invalid)
            return;
        StopAllCoroutines();
        status = GUIPanelStatus.Invalid;
        UIManager manager = GetComponentInParent<UIManager>();
        manager.RemoveDialogInShowList(dialogName);
        if (useBlackBolder)
            manager.CheckShowBorder();
        if (handler != null)
            handler.OnBeginHide(param);
        if (status != GUIPanelStatus.Invalid)
            return;
        if (immediate)
        {
            Unload();
        }
        else
        {
            TweenAlpha.Begin(guiControlLocation, EFFECT_TIME, 0f);
            fadeOut = StartCoroutine(Hidden());
        }
    }

    IEnumerator Hidden()
    {
        yield return new WaitForSeconds(EFFECT_TIME);
        Unload();
    }

    void Unload()
    {
        fadeOut = null;
        Destroy(guiControlLocation);
        guiControlLocation = null;
        handler = null;
    }
}
