using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The collection: CollectionController with the list (five name slots "0".."4", each a label
    /// with its CollectionItem and "New" mark, and five model spots), the detail (its handler and
    /// the "LeftPanel" a capture hides), the tabs (creatures / album), and the AlbumHandler with
    /// its book of six photo slots and the page buttons; the button back to the main room.
    /// </summary>
    static partial void Collection()
    {
        GUIManager();
        Camera gui = new GameObject("UICamera").AddComponent<Camera>();
        Camera world = new GameObject("Camera").AddComponent<Camera>();

        CollectionController cc = Wiring.Root<CollectionController>("CollectionController");
        GameObject list = Wiring.Child(cc.gameObject, "List", true);
        cc.collectionUI = new[] { list };
        cc.nameRoot.SetParent(list.transform, false);
        cc.modelRoot.SetParent(list.transform, false);
        for (int i = 0; i < CollectionController.NUM_PER_PAGE; i++)
        {
            UILabel name = (UILabel)Wiring.Child(cc.nameRoot.gameObject, i.ToString(), typeof(UILabel));
            name.gameObject.AddComponent<CollectionItem>();
            GameObject mark = Wiring.Child(name.gameObject, "New", false);
            mark.AddComponent<UISprite>();
            Anchor3D anchor = mark.AddComponent<Anchor3D>();
            anchor.guiCamera = gui;
            anchor.worldCamera = world;
            Wiring.Child(cc.modelRoot.gameObject, i.ToString(), true);
        }
        cc.collectionDetailUI = new[] { cc.detailHandler.gameObject };
        cc.detailHandler.gameObject.SetActive(false);
        Wiring.Fill(cc.detailHandler);
        Wiring.Child(cc.detailHandler.gameObject, "LeftPanel", true);
        Wiring.Fill(cc.tab);
        Click(cc.prevButton, cc, "PreviousPage");
        Click(cc.nextButton, cc, "NextPage");

        AlbumHandler album = Wiring.Root<AlbumHandler>("AlbumHandler");
        album.defaultImg = new Texture2D(2, 2);
        album.albumBook.AddComponent<Book3DScaler>().scaleIPhone5 = 1f;
        album.albumItemsUI = new AlbumItemUI[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject slot = Wiring.Child(album.albumBook, "Photo" + i, true);
            slot.AddComponent<Renderer>();
            album.albumItemsUI[i] = Wiring.Add<AlbumItemUI>(slot);
        }
        album.prevButton.isEnabled = album.firstButton.isEnabled = false;
        Click(album.prevButton, album, "PreviousPage");
        Click(album.firstButton, album, "FirstPage");
        Click(album.nextButton, album, "NextPage");
        Click(album.lastButton, album, "LastPage");
        Click(album.back.AddComponent<UIButton>(), album, "ReturnRoom");
        new GameObject("ToRoomMain").AddComponent<LoadLevelOnClick>().scene = Scene.RoomMain;

        // The tabs: the first shows the creatures, the second the album.
        cc.tab.magicTab.group = cc.tab.radarTab.group = 1;
        Click(cc.tab.magicTab.gameObject.AddComponent<UIButton>(), album, "Hide");
        Click(cc.tab.magicTab.GetComponent<UIButton>(), cc, "ShowCollection");
        Click(cc.tab.radarTab.gameObject.AddComponent<UIButton>(), cc, "HideCollection");
        Click(cc.tab.radarTab.GetComponent<UIButton>(), album, "Show");
    }

    static void Click(UIButton button, MonoBehaviour target, string method)
    {
        button.onClick.Add(new EventDelegate(target, method));
    }
}
