// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GUIDialogBase : MonoBehaviour
{
    public enum GUIPanelStatus
    {
        Invalid = 0,
        Showing = 1,
        Showed = 2
    }

    public DialogName dialogName;

    public GUIDialogBase.GUIPanelStatus status;

    public bool useBlackBolder;

    public int layer;

    public int saveLayer;

    public GameObject guiControlLocation;

    public void TryLoad()
    {
        throw new NotImplementedException();
    }

    public bool TryShow(bool showBorder, bool isEffect, object param)
    {
        throw new NotImplementedException();
    }

    public void Hide(object param, bool immediate)
    {
        throw new NotImplementedException();
    }
}
