using UnityEngine;

/// <summary>
/// The script of a dialog's content. Its GUIDialogBase calls OnBeginShow with the parameter given to
/// UIManager.ShowDialog once the content is active, and OnBeginHide with the HideDialog parameter as
/// the dialog starts to hide.
/// </summary>
public class GUIBaseDialogHandler : MonoBehaviour
{
    public virtual void OnBeginShow(object parameter)
    {
    }

    public virtual void OnBeginHide(object parameter)
    {
    }
}
