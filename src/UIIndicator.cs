/// <summary>
/// The phone's small busy spinner over the game.
/// </summary>
public static class UIIndicator
{
    private static bool showing = false;

    public static void Init()
    {
        showing = false;
    }

    public static void Show()
    {
        if (!showing)
        {
            showing = true;
            UIManager.Busy(true);
        }
    }

    public static void Hide()
    {
        if (showing)
        {
            showing = false;
            UIManager.Busy(false);
        }
    }
}
