/*
 * Shows the confirmation dialog for buying an exchange item. OnBeginShow receives the clicked
 * UIExchangeItem, draws its sprite and price, and then posts a prompt. Exchange buys the item,
 * marks its tile sold out and refreshes the user UI.
 */
using UnityEngine;

public class UIConfirmExchangeHandler : GUIBaseDialogHandler
{
    public UISprite itemImage;
    public UILabel lblPrice;

    private UIExchangeItem item;

    public override void OnBeginShow(object parameter)
    {
        // The parameter must be a UIExchangeItem. UIExchangeItem.ShowExchangeConfirm passes itself
        // here.
        item = (UIExchangeItem)parameter;
        Item displayItem = ItemService.GetItemById(item.id);
        string pictureName = string.Empty;
        if (displayItem.Type == ItemType.RADAR)
        {
            pictureName = "radar_";
        }
        else if(displayItem.Type == ItemType.MAGIC_CARD)
        {
            pictureName = "magic_";
        }
        string pictureSubName = string.Empty;
        if (displayItem.SubType == SubItemType.NORMAL)
        {
            pictureSubName = "normal";
        }
        else if (displayItem.SubType == SubItemType.DELUXE)
        {
            pictureSubName = "deluxe";
        }
        else if (displayItem.SubType == SubItemType.SUPER_DELUXE)
        {
            pictureSubName = "super_deluxe";
        }
        // The sprite name is prefix plus suffix. For example, a RADAR item of DELUXE subtype gives
        // "radar_deluxe". An unmatched type or subtype contributes an empty part.
        itemImage.spriteName = pictureName + pictureSubName;
        itemImage.MakePixelPerfect();

        lblPrice.text = string.Format("{0}Pt", displayItem.BuyPoint);

        // The prompt is delayed 0.25 seconds, after this dialog's own show has begun.
        Invoke("ShowMessage", 0.25f);
    }

    public void Exchange()
    {
        ItemService.BuyItem(item.id);
        // Reuses the tile's stored price and sets the sold-out cover, which afterwards blocks
        // further purchases from the tile.
        item.SetPrice(item.price ,true);
        Hide();
        ManualSingletonMono<UserInfoUI>.Instance.UpdateUI();
    }
    public void Hide()
    {
        UIManager.Instance.HideDialog(DialogName.UIConfirmExchangeItem);
    }
    void ShowMessage()
    { 
        UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent("このアイテムとポイントを引換えする？", 0.25f));

    }
}
