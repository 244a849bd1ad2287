/*
 * One purchasable tile in the exchange shop. It holds its item id and price, and shows a cover
 * when sold out.
 */
using UnityEngine;
public class UIExchangeItem : MonoBehaviour
{
    public int id;
    public UILabel lblPrice;
    public GameObject cover;
    /// <summary>
    /// Set by SetPrice and compared with the user's points on click. It stays 0 until SetPrice
    /// runs.
    /// </summary>
    public int price;

    public void SetPrice(int price, bool soldout)
    {
        this.price = price;
        lblPrice.text = string.Format("{0}Pt", price);
        // The cover's active state doubles as the sold-out flag that OnClick checks.
        if (soldout)
        {
            cover.SetActive(true);
        }
        else
        {
            cover.SetActive(false);
        }
    }
    void OnClick()
    {
        // Clicks are ignored while a conversation is on screen, so messages never stack.
        if (UIManager.IsDialogShowing(DialogName.UIConversation))
            return;
        if (cover.activeSelf == false)
        {
            var userInfo = UserInfoService.GetUserInfo();
            if (userInfo.Point < price)
            {
                UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent("ポイントが足りないみたい……", 0.25f));
            }
            else
            {
                // When points suffice, the item description is shown first. The confirm dialog
                // opens only through its callback.
                UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent(ItemService.GetItemById(id).Description, new EventDelegate.Callback(ShowExchangeConfirm), 0.25f));
            }
        }
        else
        {
            UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent("もう必要ないようじゃな", 0.25f));
        }
    }
    public void ShowExchangeConfirm()
    {
        UIManager.Instance.ShowDialog(DialogName.UIConfirmExchangeItem, this);
    }
}
