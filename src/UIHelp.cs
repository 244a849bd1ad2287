/*
 * Dialog handler that does nothing on show and closes itself on request.
 */
using UnityEngine;

public class UIHelp : GUIBaseDialogHandler
{
    public override void OnBeginShow(object parameter)
    {
    }

    public void Hide()
    {
        UIManager.Instance.HideDialog(DialogName.UIHelp);
    }
}
