/*
 * Error dialog whose close action reopens the shop dialog first, then hides itself.
 */
using UnityEngine;

public class UIRewardError : GUIBaseDialogHandler
{
    public override void OnBeginShow(object parameter)
    {
    }

    public void Close()
    {
        UIManager.Instance.ShowDialog(DialogName.UIShop);
        UIManager.Instance.HideDialog(DialogName.RewardError);
    }
}
