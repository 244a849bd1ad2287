using UnityEngine;

/// <summary>
/// Two tabs, NGUI toggles of one group: the first (magic cards in the exchange, the creatures in
/// the collection) and the second (radars in the exchange, the album in the collection). Choosing
/// one from code turns its toggle on, which turns the other off.
/// </summary>
public class UIExchangeTabs : MonoBehaviour
{
    public UIToggle magicTab;
    public UIToggle radarTab;

    public void TabMagic()
    {
        magicTab.value = true;
        radarTab.value = false;
    }

    public void TabRadar()
    {
        radarTab.value = true;
        magicTab.value = false;
    }
}
