using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The exchange: ExchangeController with a grid per tab, each holding the items "1".."3" (radars
    /// 1–3, magic cards 4–6) with their price and sold-out cover; the tab buttons; the button back to the main room; the status bar
    /// and the dialogs.
    /// </summary>
    static partial void Exchange()
    {
        GUIManager();
        ExchangeController exchange = Wiring.Root<ExchangeController>("ExchangeController");
        Transform[] grids = { exchange.radarGrid, exchange.magicCardGrid };
        for (int g = 0; g < grids.Length; g++)
        {
            for (int i = 1; i <= 3; i++)
            {
                UIExchangeItem item = (UIExchangeItem)Wiring.Child(grids[g].gameObject, i.ToString(), typeof(UIExchangeItem));
                item.id = 3 * g + i;
                Wiring.Fill(item);
            }
        }
        foreach (string tab in new[] { "ShowRadar", "ShowMagicCard" })
        {
            ((UIButton)Wiring.Child(exchange.gameObject, tab, typeof(UIButton))).onClick.Add(new EventDelegate(exchange, tab));
        }
        new GameObject("ToRoomMain").AddComponent<LoadLevelOnClick>().scene = Scene.RoomMain;
        // The status bar without the level-up button: a level-up reaches for the room (RoomManager).
        Wiring.Root<UserInfoUI>("UserInfoUI").lvUpButton = null;
    }
}
