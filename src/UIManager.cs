using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using jp.co.jaltedor;

public class UIManager : MonoBehaviour {
  public bool isTest = false;
  public static Action<bool> openDialogEvent;
  public static Action<bool> hideDialogEvent;
  public UIManagerLayerEditor layerEditor;
  public GameObject[] specialDialogs;
  private List<GUIDialogBase> listDialogs;
  public  GameObject  blackBorder;
  public int sortOrder = 1000;
  public GameObject cover;
  private Camera uiCamera;
  private List<DialogName> showingDialogList = new List<DialogName>();
  public List<DialogName> ShowingDialogList {
    get {
      return showingDialogList;
    }
  }
  public static UIManager Instance {
    get {
      if (GameObject.Find("GUIManager") == null)
        return null;

      return GameObject.Find("GUIManager").GetComponent<UIManager>();
    }
  }

  // UI phai chay tren layer 9 de tranh cac camera khac
  // UI tren NGUI voi anchor tuy thuoc vao uicamera.
  public Camera GetUICamera() {
    if (uiCamera == null) {
      uiCamera = NGUITools.FindCameraForLayer(9);
    }
    return uiCamera;
  }
  // Use this for initialization
  void Awake() {
  }

  void Start() {
    Reset();
    listDialogs = new List<GUIDialogBase>(GetComponentsInChildren<GUIDialogBase>());
  }

  void Update() {
  }

  public static List<DialogName> backKeyDialog = new List<DialogName>();

  void OnLevelWasLoaded() {
    StartCoroutine(DelayReleaseMemory());
  }

  public bool IsAnySpecialDialogActive() {
    foreach (GameObject g in specialDialogs) {
      if (g.activeSelf) {
        if (g.transform.parent != null) {
          if (g.transform.parent.gameObject.activeSelf)
            return true;
        } else
          return true;
      }
    }

    return false;
  }

  public bool IsAnySpecialDialogShow() {
    foreach (GUIDialogBase dlg in listDialogs) {
      if (dlg.transform.childCount > 0) {
        return true;
      }
    }
    return false;
  }

  IEnumerator DelayReleaseMemory() {
    yield return new WaitForEndOfFrame();
    Resources.UnloadUnusedAssets();
    UIDrawCall.ReleaseInactive();
  }

  int screenWidth, screenHeight;

  public void Reset() {
    screenWidth = screenHeight = 1;
  }

  public void UpdateScreen() {
    if (screenWidth != Screen.width || screenHeight != Screen.height) {
      screenWidth = Screen.width;
      screenHeight = Screen.height;

      if (((float)screenWidth / (float)screenHeight) < 1.4f) {
        UIAnchor[] objs = FindObjectsOfType(typeof(UIAnchor)) as UIAnchor[];
        for (int i = 0; i < objs.Length; i++) {
        }
      } else {
        UIAnchor[] objs = FindObjectsOfType(typeof(UIAnchor)) as UIAnchor[];
        for (int i = 0; i < objs.Length; i++) {
        }
      }
    }
  }

  public void LoadDialog(DialogName dlgName) {
    if (listDialogs == null)
      listDialogs = new List<GUIDialogBase>(GetComponentsInChildren<GUIDialogBase>());

    GUIDialogBase tmpDlg = listDialogs.Find((GUIDialogBase dlg) => {
      return dlg.dialogName == dlgName;
    });
    if (tmpDlg == null) {
      return;
    }
    tmpDlg.TryLoad();
  }

  public  void ShowDialog(DialogName dlgName, object param = null) {
    ShowDialogCustomEffect(dlgName, true, true, param);
  }

  public void ShowDialogCustomEffect(DialogName dlgName, bool showBorder, bool isEffect, object param = null) {
    if (listDialogs == null)
      listDialogs = new List<GUIDialogBase>(GetComponentsInChildren<GUIDialogBase>());

    GUIDialogBase tmpDlg = listDialogs.Find((GUIDialogBase dlg) => {
      return dlg.dialogName == dlgName;
    });
    if (tmpDlg == null) {
      return;
    }

    if (!tmpDlg.TryShow(showBorder, isEffect, param)) {
      return;
    } else {
      AddShowDialog(dlgName);
      if (openDialogEvent != null) {
        openDialogEvent(true);
      }

      if (layerEditor != null) {
        layerEditor.SetLayer(tmpDlg.gameObject, dlgName);
      }
    }
  }

  /// <summary>
  /// パラメータを追加して非表示
  /// </summary>
  /// <param name="dlgName">Dlg name.</param>
  /// <param name="param">Parameter.</param>
  public void HideDialog(DialogName dlgName, object param = null) {
    if (listDialogs == null)
      listDialogs = new List<GUIDialogBase>(GetComponentsInChildren<GUIDialogBase>());

    GUIDialogBase tmpDlg = listDialogs.Find((GUIDialogBase dlg) => {
      return dlg.dialogName == dlgName;
    });
    if (tmpDlg == null) {
      return;
    }

    if (dlgName == DialogName.UIScreenshot && UIScreenshotHandler.Instance != null) {
      if (!UIScreenshotHandler.Instance.save && !UIScreenshotHandler.Instance.share) {
        GAv3.getInstance().LogEvent(
          new EventHitBuilder()
          .SetEventCategory("Photo")
          .SetEventAction("Cancel Photo")
          .SetCustomDimension(1, Navigator.CurrentSceneName)
          .SetCustomDimension(4, UserInfoService.GetIdString())
        );
      }
    } else if (dlgName == DialogName.UIReview && !UIReviewHandler.IsReview) {
      GAv3.getInstance().LogEvent(
        new EventHitBuilder()
        .SetEventCategory("Review Popup")
        .SetEventAction("Close Popup")
        .SetEventLabel(UIReviewHandler.reviewSource)
        .SetCustomDimension(1, Navigator.CurrentSceneName)
        .SetCustomDimension(4, UserInfoService.GetIdString())
      );
    }
    tmpDlg.Hide(param, false);
    if (!HasShowingDialog() && hideDialogEvent != null) {
      hideDialogEvent(true);
    }
  }

  public void HideDialogImediate(DialogName dlgName, object param = null) {
    if (listDialogs == null) {
      listDialogs = new List<GUIDialogBase>(GetComponentsInChildren<GUIDialogBase>());
    }

    if (listDialogs == null)
      return;

    GUIDialogBase tmpDlg = listDialogs.Find((GUIDialogBase dlg) => {
      return dlg.dialogName == dlgName;
    });
    if (tmpDlg == null)
      return;

    tmpDlg.Hide(param, true);
    if (!HasShowingDialog() && hideDialogEvent != null) {
      hideDialogEvent(true);
    }
  }

  /// <summary>
  /// 指定時間後に非表示
  /// </summary>
  /// <param name="dlgName">Dlg name.</param>
  /// <param name="delayTime">Delay time.</param>
  public void HideDialogAfterTime(DialogName dlgName, float delayTime) {
    StartCoroutine(CoroutineHideDialog(dlgName, delayTime));
  }

  IEnumerator CoroutineHideDialog(DialogName dlgName, float delayTime) {
    yield return new WaitForSeconds(delayTime);
    HideDialog(dlgName);
  }

  /// <summary>
  /// 指定したパネルの状態を返す
  /// </summary>
  /// <returns>The dialog status.</returns>
  /// <param name="dlgName">Dlg name.</param>
  public GUIDialogBase.GUIPanelStatus CheckDialogStatus(DialogName dlgName) {
    if (listDialogs == null)
      listDialogs = new List<GUIDialogBase>(GetComponentsInChildren<GUIDialogBase>());

    GUIDialogBase tmpDlg = listDialogs.Find((GUIDialogBase dlg) => {
      return dlg.dialogName == dlgName;
    });
    if (tmpDlg == null) {
      return GUIDialogBase.GUIPanelStatus.Invalid;
    }
    return tmpDlg.status;
  }

  /// <summary>
  /// 指定したダイアログの描画Layerを修正する
  /// </summary>
  /// <param name="dlgName">Dlg name.</param>
  /// <param name="layer">Layer.</param>
  public void SetDialogLayer(DialogName dlgName, int layer) {
    if (listDialogs == null)
      listDialogs = new List<GUIDialogBase>(GetComponentsInChildren<GUIDialogBase>());

    GUIDialogBase tmpDlg = listDialogs.Find((GUIDialogBase dlg) => {
      return dlg.dialogName == dlgName;
    });
    if (tmpDlg != null) {
      GameObjectUtils.SetLayerRecursively(tmpDlg.gameObject, layer);
    }
  }

  /// <summary>
  /// 表示しているダイアログを一斉に非表示
  /// </summary>
  public void HideAllDialog() {
    GUIMessageDialog.ClearAllMessageItem();
    if (listDialogs == null)
      return;

    foreach (GUIDialogBase dlg in listDialogs) {
      if (dlg != null) {
        dlg.Hide(null, true);
      }
    }
    if (!HasShowingDialog() && hideDialogEvent != null) {
      hideDialogEvent(true);
    }
  }

  public void CheckShowBorder() {
    GUIDialogBase lastShowBorderDlg = null;
    for (int i = 0; i < listDialogs.Count; i++) {
      if (listDialogs[i].useBlackBolder) {
        if (listDialogs[i].status == GUIDialogBase.GUIPanelStatus.Showed || listDialogs[i].status == GUIDialogBase.GUIPanelStatus.Showing) {
          if (lastShowBorderDlg == null) {
            lastShowBorderDlg = listDialogs[i];
          } else {
            if (lastShowBorderDlg.guiControlLocation != null && listDialogs[i].guiControlLocation != null) {
              if (lastShowBorderDlg.layer < listDialogs[i].layer)
                lastShowBorderDlg = listDialogs[i];
            }
          }
        }
      }
    }

    if (lastShowBorderDlg != null && lastShowBorderDlg.guiControlLocation != null) {
      blackBorder.SetActive(true);
      blackBorder.GetComponent<UIPanel>().depth = lastShowBorderDlg.saveLayer - 1;
    } else {
      blackBorder.SetActive(false);
    }
  }

  public bool HasShowingDialog() {
    if (listDialogs == null)
      listDialogs = new List<GUIDialogBase>(GetComponentsInChildren<GUIDialogBase>());

    for (int i = 0; i < listDialogs.Count; i++) {
      if (listDialogs[i].status == GUIDialogBase.GUIPanelStatus.Showed || listDialogs[i].status == GUIDialogBase.GUIPanelStatus.Showing) {
        return true;
      }
    }
    return false;
  }

  public void OnTest(int id) {
  }

  public void SetBlackBorderStatus(bool isActive = true) {
    if (Instance.blackBorder.activeSelf)
      isActive = false;

    blackBorder.SetActive(isActive);

    UISprite blackSprite = blackBorder.GetComponent<UISprite>();
    if (blackSprite != null) {
      blackSprite.enabled = isActive;
    }
  }

  public void ShowBlackBolder() {
    blackBorder.SetActive(true);
    UISprite blackSprite = blackBorder.GetComponent<UISprite>();
    if (blackSprite != null) {
      blackSprite.enabled = true;
    }
  }

  public void AddShowDialog(DialogName dialogName) {
    if (showingDialogList == null) {
      showingDialogList = new List<DialogName>();
    }
    showingDialogList.Add(dialogName);
  }

  public void CloseLastShowingDialogOnBackkey() {
    int lastIndex = showingDialogList.Count;
    if (CanCloseDialogByBackkey()) {
      HideDialog(showingDialogList[lastIndex - 1]);
    }
  }

  public bool CanCloseDialogByBackkey() {
    if (showingDialogList != null && showingDialogList.Count > 0) {
      return backKeyDialog.Contains(showingDialogList[showingDialogList.Count - 1]);
    }
    else
      return false;
  }

  public void RemoveDialogInShowList(DialogName dlname) {
    if (showingDialogList == null || showingDialogList.Count <= 0)
      return;

    for (int i = showingDialogList.Count - 1; i >= 0; i--) {
      if (showingDialogList[i] == dlname) {
        showingDialogList.RemoveAt(i);
        break;
      }
    }
  }

  public static void Busy(bool busy) {
    if (busy) {
      #if !UNITY_IOS
      Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
      Handheld.StartActivityIndicator();
      #endif
    }
    else {
      Handheld.StopActivityIndicator();
    }
  }

  public static bool IsDialogShowing(DialogName dlg) {
    if (Instance.showingDialogList == null)
      return false;

    foreach (DialogName name in Instance.showingDialogList) {
      if (name == dlg) {
        return true;
      }
    }
    return false;
  }

  public void ShowCover(bool show) {
    cover.SetActive(show);
  }
}
