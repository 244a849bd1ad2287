/// <summary>
/// The queue of message-box items (DialogName.MessageBox). Nothing in the game posts one, so the
/// queue is always empty and clearing it has nothing to do.
/// </summary>
public static class GUIMessageDialog
{
    public static void ClearAllMessageItem()
    {
    }
}
