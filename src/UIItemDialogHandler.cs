/*
 * Item menu with one radar button and one magic card button. OnBeginShow closes with a message if
 * nothing is owned. Otherwise ShowItem picks the tier each button will use, preferring super
 * deluxe, then deluxe, then normal, and stores it in radarType and magicCardType. UseRadar and
 * UseMagicCard route by that tier: NORMAL opens UIConfirmUseItem to pay points, DELUXE spends one
 * of its remaining uses, and SUPER_DELUXE applies directly. The static fields are shared state
 * read and reset by MagicManager and UIConfirmUseItemHandler.
 */
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class UIItemDialogHandler : GUIBaseDialogHandler {
	/// <summary>
	/// A sprite name is a type prefix followed by a tier suffix, for example "magic_super_deluxe".
	/// </summary>
	public const string SPR_RADAR = "radar_";
	public const string SPR_MAGIC = "magic_";
	public const string SPR_NORMAL = "normal";
	public const string SPR_DELUXE = "deluxe";
	public const string SPR_SUPER_DELUXE = "super_deluxe";


	public GameObject content;
    public UIButton btnRadar;
	public UISprite sprRadarImage;
	public UILabel lblRadarNum;
    public UIButton btnMagicCard;
	public UISprite sprMagicCardImage;
	public UILabel lblMagicCardNum;

	private SubItemType radarType;
	private SubItemType magicCardType;

	/// <summary>
	/// MagicManager.EndMagic sends this as the analytics event value.
	/// </summary>
	public static int huntedNum;

	/// <summary>
	/// Set to 1, 2 or 3 for normal, deluxe or super deluxe radar use, and magicId likewise to 4, 5
	/// or 6.
	/// </summary>
	public static int radarId;
	public static int magicId;
	public static bool isUseItem = false;

	public override void OnBeginShow (object parameter)
	{
		if (!ItemService.HasAnyItem ()) {
			UIManager.Instance.ShowDialog (DialogName.UIConversation, new ConversationContent ("まだアイテムは持ってないみたい・・", 0.25f));

			Hide ();
			return;

		}
		content.SetActive (true);

		radarType = ShowItem (ItemType.RADAR, sprRadarImage, lblRadarNum, btnRadar);
		magicCardType = ShowItem (ItemType.MAGIC_CARD, sprMagicCardImage, lblMagicCardNum, btnMagicCard);
	}

	/// <summary>
	/// Only the DELUXE tier writes a count into lblNum, and every other tier blanks it. A type with
	/// no items disables the button and keeps the NORMAL sprite and return value.
	/// </summary>
	public SubItemType ShowItem(ItemType type, UISprite sprImage, UILabel lblNum, UIButton button) {
		string prefix = string.Empty;
		if (type == ItemType.MAGIC_CARD) {
			prefix = SPR_MAGIC;
		} else {
			prefix = SPR_RADAR;
		}
		string suffix = SPR_NORMAL;

		SubItemType retType = SubItemType.NORMAL;

		if (ItemService.HasAnyItemByType(type)) {
            button.isEnabled = true;

			if(ItemService.HasAnyItem(type, SubItemType.SUPER_DELUXE)) {
				lblNum.text = string.Empty;
				suffix = SPR_SUPER_DELUXE;
				retType = SubItemType.SUPER_DELUXE;
			} else if(ItemService.HasAnyItem(type, SubItemType.DELUXE)) {
				UserItem userItem = ItemService.GetUserItem(type, SubItemType.DELUXE);
				// A spent deluxe item falls back to normal when a normal one is owned. Otherwise
				// DELUXE is kept showing "0", and the use methods then refuse it.
				if(userItem.RemainUseTimes == 0 && ItemService.HasAnyItem(type, SubItemType.NORMAL)) {
					lblNum.text = string.Empty;
					suffix = SPR_NORMAL;
					retType = SubItemType.NORMAL;
				} else {
					lblNum.text = userItem.RemainUseTimes.ToString();
					suffix = SPR_DELUXE;
					retType = SubItemType.DELUXE;
				}
			} else {
				lblNum.text = string.Empty;
				suffix = SPR_NORMAL;
				retType = SubItemType.NORMAL;
			}

		} else {
            button.isEnabled = false;
		}

		sprImage.spriteName = prefix + suffix;
		// The button on the sprite's object gets the same sprite as its normal state, so the image
		// stays as set while idle.
		UIButton uiButton = sprImage.GetComponent <UIButton>();
		uiButton.normalSprite = sprImage.spriteName;

		return retType;

	}

	public void UseRadar() {
		if (RoomManager.Instance.IsAlreadyUseRadar ()) {
			UIManager.Instance.ShowDialog (DialogName.UIConversation, new ConversationContent ("既にレーダーを使用しているよ。", 0.25f));
			Hide();
			return;
		}


		// A radar needs a "Tsukumon"-tagged object in the scene before any tier is checked.
		GameObject go = GameObject.FindGameObjectWithTag ("Tsukumon");
		if (go == null) {
			UIManager.Instance.ShowDialog (DialogName.UIConversation, new ConversationContent ("この部屋にはつくもんはいないみたい・・", 0.25f));
		} else if(radarType == SubItemType.DELUXE && ItemService.GetUserItem(ItemType.RADAR, SubItemType.DELUXE).RemainUseTimes == 0) {
            UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent("このアイテムは今日はもう使えないよ", 0.25f));

        }
        else if (radarType == SubItemType.NORMAL)
        {
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param ["type"] = ItemType.RADAR;
			param ["sub"] = radarType;

			// No points are taken here, and the confirm dialog deducts them.
			UIManager.Instance.ShowDialog (DialogName.UIConfirmUseItem, param);

			radarId = 1;

		} else {
			// Reached only by DELUXE with uses left or by SUPER_DELUXE.
			isUseItem = true;
			if (radarType == SubItemType.DELUXE) {
				ItemService.UseDeluxeItem (ItemType.RADAR, SubItemType.DELUXE);
				radarId = 2;
			} else {
				radarId = 3;
			}
			RoomManager.Instance.ShowRadar (radarType);
		}
        // Every branch that does not return early closes the menu here, and the early returns
        // close it themselves.
        Hide();
	}

	public void UseMagicCard() {
		if (MagicManager.Instance.CurrentMagic != null) {
			UIManager.Instance.ShowDialog (DialogName.UIConversation, new ConversationContent ("魔法が効いている間は、他の魔法が使えないよ。ちょっと待ってね。", 0.25f));
			Hide();
			return;
		}

		// The festival room blocks magic whatever the tier.
		if (Navigator.CurrentScene == Scene.RoomFestival)
		{
			UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent("百鬼夜行中は魔法のお札は使えないよ。", 0.25f));
			Hide();
			return;
		}

		if(magicCardType == SubItemType.DELUXE && ItemService.GetUserItem(ItemType.MAGIC_CARD, SubItemType.DELUXE).RemainUseTimes == 0) {
            UIManager.Instance.ShowDialog(DialogName.UIConversation, new ConversationContent("このアイテムは今日はもう使えないよ", 0.25f));
            
        }else if(magicCardType == SubItemType.NORMAL) {
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param ["type"] = ItemType.MAGIC_CARD;
			param ["sub"] = magicCardType;
			UIManager.Instance.ShowDialog (DialogName.UIConfirmUseItem, param);
			magicId = 4;
		} else if (TimeManager.Instance.IsFeverTime) {
			UIManager.Instance.ShowDialog (DialogName.UIConversation, new ConversationContent ("フィーバータイム中は魔法のお札は使えないよ。もう少し待ってね", 0.25f));

		} else {
			isUseItem = true;
			if (magicCardType == SubItemType.DELUXE) {
				ItemService.UseDeluxeItem (ItemType.MAGIC_CARD, SubItemType.DELUXE);
				magicId = 5;
			} else {
				magicId = 6;
			}
			// No time is passed, so MagicManager runs its dialog chain and timer.
			MagicManager.Instance.UseMagic (ItemService.RandomMagic (magicCardType));
		}
		Hide ();
	}

	public void Hide() {
		// The content is deactivated before the dialog is hidden through UIManager.
		content.SetActive (false);
		UIManager.Instance.HideDialog (DialogName.UIItemsDialog, null);
	}
}
