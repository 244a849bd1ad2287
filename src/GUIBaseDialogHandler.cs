// SKELETON
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GUIBaseDialogHandler : MonoBehaviour
{
    public virtual void OnBeginShow(object parameter)
    {
        throw new NotImplementedException();
    }

    public virtual void OnBeginHide(object parameter)
    {
        throw new NotImplementedException();
    }
}
