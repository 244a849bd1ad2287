/*
 * Switches the exchange shop between its radar and magic-card grids. The grid being shown has each
 * item's price and sold-out cover refreshed from ItemService.
 */
using UnityEngine;
public class ExchangeController : MonoBehaviour
{
    public Transform radarGrid;
    public Transform magicCardGrid;
    public Animator navi;
    void Start()
    {
        ShowRadar();
        navi.Play("Shop");
    }
    public void ShowRadar()
    {
        magicCardGrid.gameObject.SetActive(false);
        radarGrid.gameObject.SetActive(true);
        ShowInfo(radarGrid);
    }
    public void ShowMagicCard()
    {
        radarGrid.gameObject.SetActive(false);
        magicCardGrid.gameObject.SetActive(true);
        ShowInfo(magicCardGrid);
    }
    public void ShowInfo(Transform grid)
    {
        // Children must be named "1" up to childCount. Any missing name makes FindChild return
        // null, and the GetComponent call then throws.
        for(int i = 0; i < grid.childCount; i++)
        {
            var p = grid.FindChild((i + 1).ToString()).GetComponent<UIExchangeItem>();
            p.SetPrice( ItemService.GetItemById(p.id).BuyPoint, ItemService.IsItemSoldOut(p.id) );
        }
    }
}
