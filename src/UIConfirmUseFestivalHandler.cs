/*
 * Confirms starting the festival. It shows a warning line on open. On use, it hides its panel,
 * plays the room's festival animation and loads the festival scene seven seconds later.
 */
using UnityEngine;

public class UIConfirmUseFestivalHandler : GUIBaseDialogHandler
{
    public GameObject dlg;
    public override void OnBeginShow(object parameter)
    {
        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent("開始後は10分間百鬼夜行から移動で\nきないから注意してね", 0.25f));
    }

    public void Use()
    {        
        // The seven-second delay gives ShowFestivalAnim time to play before the scene changes.
        Invoke("LoadFestival", 7f);
        ManualSingletonMono<RoomManager>.Instance.ShowFestivalAnim();
        dlg.SetActive(false);
    }
    void LoadFestival()
    {
        Hide();
        Navigator.LoadScene(Scene.RoomFestival);
    }
    /// <summary>
    /// Closes the warning conversation as well as this dialog, since OnBeginShow opened both.
    /// </summary>
    public void Hide()
    {
        UIManager.Instance.HideDialog(DialogName.UIConversation);
        UIManager.Instance.HideDialog(DialogName.UIConfirmUseFestival);
    }
}
