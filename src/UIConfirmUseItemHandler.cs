/*
 * Confirms paying points for a normal radar or magic card. OnBeginShow reads "type" and "sub" from
 * the dictionary that UIItemDialogHandler sends, sets the sprite and shows the price of the NORMAL
 * item of that type. Use checks the balance for NORMAL, refuses magic during fever time, deducts
 * the price, logs a "Point Out" event, then starts the radar or a random normal magic. The dialog
 * closes on every path through Use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class UIConfirmUseItemHandler : GUIBaseDialogHandler {
	public UISprite itemImg;
	public UILabel lblPrice;

    private int usePoint;

    private ItemType type;
    private SubItemType sub;
    private Item tmpItem;

	public override void OnBeginShow (object parameter)
	{
		Dictionary<string, object> param = parameter as Dictionary<string, object>;
		// Both keys must be present with boxed ItemType and SubItemType values for these unboxing
		// casts to succeed.
		type = (ItemType)param["type"];
		sub = (SubItemType)param["sub"];

		string spriteName = string.Empty;
		if (type == ItemType.RADAR) {
			spriteName = UIItemDialogHandler.SPR_RADAR;
		} else if (type == ItemType.MAGIC_CARD) {
			spriteName = UIItemDialogHandler.SPR_MAGIC;

		}

		string subStr = string.Empty;
		if (sub == SubItemType.NORMAL) {
			subStr = UIItemDialogHandler.SPR_NORMAL;
		} else if (sub == SubItemType.DELUXE) {
			subStr = UIItemDialogHandler.SPR_DELUXE;
		} else if (sub == SubItemType.SUPER_DELUXE) {
			subStr = UIItemDialogHandler.SPR_SUPER_DELUXE;
		}
		// The prefix and suffix are joined, so RADAR with DELUXE gives "radar_deluxe".
		itemImg.spriteName = spriteName + subStr;
		itemImg.MakePixelPerfect ();

		// The price always comes from the NORMAL item, whatever sub was passed.
		UserItem userItem = ItemService.GetUserItem (type, SubItemType.NORMAL);
		Item item = ItemService.GetItemById (userItem.Id);
        tmpItem = item;
		usePoint = item.UsePoint;

		lblPrice.text = string.Format ("{0}Pt", usePoint);
	}

	public void Use() {
        if (sub == SubItemType.NORMAL) {
            UserInfo u = UserInfoService.GetUserInfo();
            Item item;
            if (type == ItemType.RADAR) {
                // The balance check uses item 1 or item 4 by id, while the deduction below uses
                // usePoint from OnBeginShow.
                item = ItemService.GetItemById(1 /* レーダー */);
            } else {
                item = ItemService.GetItemById(4 /* 魔法のお札 */);
            }
            if (u.Point < item.UsePoint) {
                UIManager.Instance.HideDialog(DialogName.UIConfirmUseItem, null);
                UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent("ポイントが足りないみたい……", 0.25f));
                return;
            }
        }

		// This check sits after the balance check and before the deduction, so a refused magic
		// card costs no points.
		if (TimeManager.Instance.IsFeverTime && type == ItemType.MAGIC_CARD) {
			UIManager.Instance.ShowDialog (DialogName.UIConversation, new ConversationContent ("フィーバータイム中は魔法のお札は使えないよ。もう少し待ってね", 0.25f));
			Cancel ();
			return;

		}

		// A negative delta subtracts the price from the user's points.
		UserInfoService.UpdatePoint(-usePoint);
		string itemType = string.Empty;
		if (tmpItem.Type == ItemType.RADAR) {
			itemType = UIItemDialogHandler.SPR_RADAR;
		} else {
			itemType = UIItemDialogHandler.SPR_MAGIC;
		}
		GAv3.getInstance ().LogEvent (new EventHitBuilder ()
			.SetEventCategory ("Point Out")
			.SetEventAction ("Use Item with Point")
			.SetEventLabel (itemType + tmpItem.Id.ToString ())
			.SetEventValue (tmpItem.UsePoint)
			.SetCustomDimension (1, Navigator.CurrentSceneName)
			.SetCustomDimension (4, UserInfoService.GetIdString ())
		);
        UserInfoUI.Instance.UpdateUI();

        if (type == ItemType.RADAR) {
            RoomManager.Instance.ShowRadar(sub);
        } else {
            // The magic is drawn from the NORMAL pool and passes -1, so MagicManager plays its
            // full dialog chain.
            MagicManager.Instance.UseMagic(ItemService.RandomMagic(SubItemType.NORMAL), -1);
        }
		// MagicManager.EndMagic clears this flag when a room is present.
		UIItemDialogHandler.isUseItem = true;

        Cancel();
	}

    public void Cancel() {
        UIManager.Instance.HideDialog(DialogName.UIConfirmUseItem, null);
    }
}
