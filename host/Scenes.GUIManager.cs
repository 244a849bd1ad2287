/*
 * Builds the "GUIManager" root each scene with dialogs calls for: a UIManager with an inactive
 * black-border panel and one active child per Dialogs entry, each a GUIDialogBase pointing at its
 * prefab. Prefabs are built once per DialogName and cached in dialogPrefabs, so later scenes reuse
 * them. Each prefab gets a UIPanel and its handler, has empty serialized fields filled with
 * placeholders, then gets the extra wiring Widgets gives that handler type. Share adds a typed
 * UISocialShareHandler child.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The dialogs whose handler the game holds.</summary>
    static readonly (DialogName, Type)[] Dialogs =
    {
        (DialogName.UIItemsDialog, typeof(UIItemDialogHandler)),
        (DialogName.UIConfirmUseItem, typeof(UIConfirmUseItemHandler)),
        (DialogName.UIConversation, typeof(UIConversationHandler)),
        (DialogName.UIConfirmExchangeItem, typeof(UIConfirmExchangeHandler)),
        (DialogName.UIScreenshot, typeof(UIScreenshotHandler)),
        (DialogName.UILevelUpResult, typeof(UILevelUpHandler)),
        (DialogName.UIFeverConfirm, typeof(UIFeverConfirmHandler)),
        (DialogName.UISocialShare, typeof(UISocialShareHandler)),
        (DialogName.UIReview, typeof(UIReviewHandler)),
        (DialogName.UIShop, typeof(UIShopHandler)),
        (DialogName.UITermOfUse, typeof(UITermOfUse)),
        (DialogName.UISkipTutorial, typeof(UISkipTutorialConfirm)),
        (DialogName.UIHelp, typeof(UIHelp)),
        (DialogName.UISetting, typeof(UISetting)),
        (DialogName.UINews, typeof(UINewsHandler)),
        (DialogName.UISerialCode, typeof(UISerialCodeHandler)),
        (DialogName.UIConfirmUseFestival, typeof(UIConfirmUseFestivalHandler)),
        (DialogName.UIConfirmDeleteImage, typeof(UIConfirmDeleteImageHandler)),
        (DialogName.UIShareAlbum, typeof(UIShareAlbumHandler)),
        (DialogName.UIGameplayService, typeof(UIGameplayServiceHandler)),
        (DialogName.RewardError, typeof(UIRewardError)),
    };

    /// <summary>
    /// "GUIManager": the UIManager with its black border (a panel) and cover, and a GUIDialogBase for
    /// each dialog with the prefab it loads: a panel with the handler and its widgets as blank
    /// placeholders (a conversation's box takes clicks through its collider). Every dialog but the
    /// conversation box has the black border behind it.
    /// </summary>
    static partial void GUIManager()
    {
        GameObject root = new GameObject("GUIManager");
        UIManager manager = root.AddComponent<UIManager>();
        // Child(…, false) leaves the border inactive; Fill below skips it because the field is
        // already set.
        manager.blackBorder = Wiring.Child(root, "blackBorder", false);
        manager.blackBorder.AddComponent<UIPanel>();
        manager.blackBorder.AddComponent<UISprite>();
        // Children follow the order of Dialogs; duplicate names would each get a child but share
        // one cached prefab.
        foreach ((DialogName name, Type type) in Dialogs)
        {
            GUIDialogBase dialog = Wiring.Child(root, name.ToString(), true).AddComponent<GUIDialogBase>();
            dialog.dialogName = name;
            dialog.useBlackBolder = name != DialogName.UIConversation;
            dialog.prefab = DialogPrefab(name, type);
        }
        // Runs after blackBorder is set, so only the manager's other empty fields get
        // placeholders.
        Wiring.Fill(manager);
        // The device's share answers go to the object of this name (UISocialShareHandler).
        Wiring.Root<FeverManager>("CallbackReceiver");
    }

    static readonly Dictionary<DialogName, GameObject> dialogPrefabs = new Dictionary<DialogName, GameObject>();

    static GameObject DialogPrefab(DialogName name, Type type)
    {
        // A later scene returns the cached prefab, so the handler, its widgets and click delegates
        // are added only once.
        if (dialogPrefabs.TryGetValue(name, out GameObject prefab)) return prefab;
        // Wiring.Prefab records the root, so every child Fill and Widgets make under it is created
        // as a prefab too.
        prefab = dialogPrefabs[name] = Wiring.Prefab(name.ToString());
        prefab.AddComponent<UIPanel>();
        Component handler = prefab.AddComponent(type);
        // Must come before Widgets, which reaches into fields such as btnRadar or packageRoot that
        // only exist once Fill has made them.
        Wiring.Fill(handler);
        Widgets(handler);
        // The true includes inactive children, which is how Fill leaves GameObject placeholders;
        // only scripts from the handler's assembly are filled, and the handler is skipped.
        foreach (MonoBehaviour part in prefab.GetComponentsInChildren<MonoBehaviour>(true))
        {
            if (part != handler && part.GetType().Assembly == type.Assembly) Wiring.Fill(part);
        }
        return prefab;
    }

    /// <summary>What a handler's code needs of its widgets beyond blank placeholders.</summary>
    static void Widgets(Component handler)
    {
        // Handler types not listed here keep only their placeholders.
        switch (handler)
        {
            case UIConversationHandler h:
                h.gameObject.AddComponent<Collider>();
                break;
            case UIItemDialogHandler h:
                h.sprRadarImage.gameObject.AddComponent<UIButton>();
                h.sprMagicCardImage.gameObject.AddComponent<UIButton>();
                // EventDelegate names the method as a string, so a renamed handler method breaks
                // the button silently.
                h.btnRadar.onClick.Add(new EventDelegate(h, "UseRadar"));
                h.btnMagicCard.onClick.Add(new EventDelegate(h, "UseMagicCard"));
                break;
            case UIGameplayServiceHandler h:
                Wiring.Child(h.btnLogin.gameObject, "Label", typeof(UILabel));
                break;
            case UISetting h:
                // Assignment replaces any toggle callback rather than adding to it.
                h.soundToggle.onValueChange = new EventDelegate(h, "OnOffSound");
                h.pushToggle.onValueChange = new EventDelegate(h, "OnOffPush");
                Click(h.btnEnding, h, "ViewEnding");
                Click(h.btnSouEnding, h, "PlaySouEnding");
                break;
            case UIShopHandler h:
                // The package template is its own "CoinPackage" prefab, outside the dialog.
                h.packagePrefab = Wiring.Add<UICoinPackage>(Wiring.Prefab("CoinPackage")).gameObject;
                h.festivalPackage.isFestival = true;
                h.festivalPackage.gameObject.AddComponent<UIButton>();
                // Fill made packageRoot inactive; the shop needs it shown.
                h.packageRoot.SetActive(true);
                Wiring.Add<UICoinPackage>(h.album).isAlbum = true;
                break;
            case UIScreenshotHandler h:
                Share(h.gameObject, ShareType.CAPTURE);
                break;
            case UIShareAlbumHandler h:
                Share(h.gameObject, ShareType.ALBUM);
                break;
            case UIFeverConfirmHandler h:
                // The fever dialog's share buttons sit under snsShare, not the dialog root.
                Share(h.snsShare, ShareType.FEVER);
                break;
            case UINewsHandler h:
                UINewsItem item = Wiring.Add<UINewsItem>(Wiring.Prefab("NewsItem"));
                item.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(item, "View"));
                h.newsItemPref = item.gameObject;
                // The grid is moved under the list and shown, since Fill left it an inactive child
                // of the handler.
                h.newsGrid.transform.SetParent(h.newsList.transform, false);
                h.newsGrid.SetActive(true);
                break;
            case UISerialCodeHandler h:
                Wiring.Child(h.serialCode, "Input", typeof(UIInput));
                break;
        }
    }

    /// <summary>The share buttons a dialog holds: a UISocialShareHandler of the dialog's kind.</summary>
    static void Share(GameObject parent, ShareType type)
    {
        ((UISocialShareHandler)Wiring.Child(parent, "Share", typeof(UISocialShareHandler))).type = type;
    }
}
