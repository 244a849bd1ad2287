/*
 * Drives the collection and album screens end to end inside Sandbox.Run; every case starts from
 * Play.Returning and ends by asserting that EnginePlayer logged no exceptions. The helpers chain
 * together: Open loads a scene and steps two frames, ShootAndSave presses the room's screenshot
 * button, waits for the preview dialog and saves, and OpenAlbum opens the collection on its album
 * tab. Dialog looks up whichever dialog of a given type is under UIManager at that moment.
 * Assertions read UI labels, the rows TsukumonService returns, the files in the album folder under
 * Application.persistentDataPath, and EnginePlayer's log.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The collection, screenshots, the album and sharing.</summary>
public class CollectionTests
{
    /// <summary>
    /// The two frames give the new scene's scripts time to run their first frames before the caller
    /// reads its objects.
    /// </summary>
    static void Open(Scene scene)
    {
        Navigator.LoadScene(scene);
        EnginePlayer.Frames(2);
    }

    /// <summary>
    /// The lookup is fresh on each call and gives null while no such dialog is under the manager,
    /// so callers get the instance shown now rather than one they kept from earlier.
    /// </summary>
    static T Dialog<T>() where T : Component
    {
        return UIManager.Instance.GetComponentInChildren<T>();
    }

    /// <summary>
    /// AlbumFile("") gives the album folder itself, because Path.Combine drops an empty last part;
    /// the Directory calls below use it that way.
    /// </summary>
    static string AlbumFile(string name)
    {
        return Path.Combine(Application.persistentDataPath, "album", name);
    }

    /// <summary>The room's screenshot button, then the dialog's save button.</summary>
    static void ShootAndSave()
    {
        RoomManager.Instance.Screenshot();
        // The preview dialog appears some frames after Screenshot, so the save waits for it; the
        // detail case below waits the same way.
        Play.Until(() => Dialog<UIScreenshotHandler>() != null, 100);
        Dialog<UIScreenshotHandler>().Save();
        // One frame after Save lets the dialog close and the saved row show before the caller
        // asserts on it.
        EnginePlayer.Frame();
    }

    /// <summary>The album tab of the collection, its first page loaded.</summary>
    static AlbumHandler OpenAlbum()
    {
        Open(Scene.Collection);
        // The tab clicked is radarTab, and the callers' asserts show that this click brings up the
        // album book.
        Play.Click(CollectionController.Instance.tab.radarTab.gameObject);
        // Twenty frames allow the album's first page to load before AlbumHandler.Instance is read.
        EnginePlayer.Frames(20);
        return AlbumHandler.Instance;
    }

    [Fact]
    public void TheCollectionShowsTheCaughtByNameTheRestUnknownTheCompletionAndTheDetail()
    {
        Sandbox.Run(() =>
        {
            Play.Returning();
            // Creature 1 was caught in the tutorial: once more, and creature 2 for the first time.
            TsukumonService.UpdateHuntedTimes(1);
            TsukumonService.UpdateHuntedTimes(2);
            Open(Scene.Collection);
            CollectionController cc = CollectionController.Instance;
            EnginePlayer.Seconds(1f);

            // The page shows five slots, found as the children "0" to "4" of nameRoot; after the
            // next-page click these same labels show the slots from 6 onward.
            UILabel[] names = Enumerable.Range(0, 5).Select(i => cc.nameRoot.FindChild(i.ToString()).GetComponent<UILabel>()).ToArray();
            Assert.Equal(new[] { "No1 " + TsukumonService.GetTsukumon(1).Name, "No2 " + TsukumonService.GetTsukumon(2).Name, "No3 ????", "No4 ????", "No5 ????" },
                names.Select(l => l.text));
            Assert.Equal("5%", cc.lblComplete.text);
            // Only creature 2 carries the New mark: it is caught for the first time here, while
            // creature 1 was already known from the tutorial, and slot 3 is unknown.
            Assert.Equal(new[] { false, true, false }, names.Take(3).Select(l => l.transform.FindChild("New").gameObject.activeSelf));
            // One model per caught creature, so two models for two caught.
            Assert.Equal(2, cc.modelRoot.GetComponentsInChildren<TsukumonAnim>().Length);

            Play.Click(names[1].gameObject);
            Tsukumon two = TsukumonService.GetTsukumon(2);
            Assert.True(cc.detailHandler.gameObject.activeSelf);
            Assert.Equal(two.Desciption, cc.detailHandler.lblDesciption.text);
            Assert.Equal("1　回", cc.detailHandler.lblHuntedTimes1.text);
            // The counter text uses NGUI colour markup: [FF0000] starts red and [-] ends it,
            // around the number of catches still needed to unlock the souvenir.
            Assert.Contains("あと[FF0000]" + SouvenirService.GetRemainTimesToUnlock(2) + "[-]体", cc.detailHandler.lblSouCounter.text);
            // The detail's camera: the capture leaves the left panel out, then the preview shows it.
            GameObject left = GameObject.Find("LeftPanel");
            cc.detailHandler.Screenshot();
            // LeftPanel is checked right after Screenshot, while the capture is still running, and
            // again once the preview dialog is up.
            Assert.False(left.activeSelf);
            Play.Until(() => UIManager.IsDialogShowing(DialogName.UIScreenshot), 100);
            Assert.True(left.activeSelf);
            // Assert.Same requires the preview to show the very texture object held by
            // ScreenshotManager, not a copy of it.
            Assert.Same(ScreenshotManager.screenShootResult, Dialog<UIScreenshotHandler>().img.mainTexture);
            // Closed by a player who never saved a photo.
            Dialog<UIScreenshotHandler>().Close();
            Dialog<UIScreenshotHandler>().Hide();

            // An unknown slot opens nothing; the next page is all unknown.
            cc.detailHandler.Hide();
            Play.Click(names[2].gameObject);
            Assert.False(cc.detailHandler.gameObject.activeSelf);
            Play.Click(cc.nextButton.gameObject);
            EnginePlayer.Seconds(1f);
            // The first label now reads No6, the first slot of page two, which is still unknown.
            Assert.Equal("No6 ????", names[0].text);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void AScreenshotSavedInARoomIsAnAlbumFileWithItsRowOnTheAlbumsFirstPage()
    {
        Sandbox.Run(() =>
        {
            Play.Returning();
            Open(Scene.RoomMain);
            ShootAndSave();
            // One save makes exactly one album row, and its file name resolves to a real file in
            // the album folder.
            AlbumItem item = Assert.Single(TsukumonService.GetAlbumItems());
            Assert.True(File.Exists(AlbumFile(item.FileName)));
            // After saving, the room's conversation is showing and the screenshot preview has
            // closed.
            Assert.Contains(DialogName.UIConversation, UIManager.Instance.ShowingDialogList);
            Assert.DoesNotContain(DialogName.UIScreenshot, UIManager.Instance.ShowingDialogList);

            AlbumHandler album = OpenAlbum();
            Assert.True(album.albumBook.activeSelf);
            Assert.False(CollectionController.Instance.collectionUI[0].activeSelf);
            // The first slot shows the saved row, with its captured date as the label text.
            Assert.Equal((item.Id, item.CapturedDate), (album.albumItemsUI[0].Id, album.albumItemsUI[0].label.text));
            // The slot's texture is as wide as the screen, which shows that the capture is
            // full-screen.
            Assert.Equal(Screen.width, album.albumItemsUI[0].GetComponent<Renderer>().material.mainTexture.width);
            // An Id of -1 marks an empty slot: with one photo saved, the second slot holds
            // nothing.
            Assert.Equal(-1, album.albumItemsUI[1].Id);
            Assert.Equal("1", album.lblPage.text);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void ASharedPhotoGoesToTheDeviceWithTheMessageAndTheSharesAreCounted()
    {
        Sandbox.Run(() =>
        {
            Play.Returning();
            Open(Scene.RoomMain);
            ShootAndSave();
            AlbumItem item = TsukumonService.GetAlbumItems()[0];
            // The share count is read before sharing, so the asserts below can check that it rose
            // by exactly one.
            int shares = GameConfig.Instance.shareSNSTimes;

            AlbumHandler album = OpenAlbum();
            Play.Click(album.albumItemsUI[0].gameObject);
            UIShareAlbumHandler dialog = Dialog<UIShareAlbumHandler>();
            dialog.ShareLine();
            dialog.GetComponentInChildren<UISocialShareHandler>().LineShare();
            EnginePlayer.Frames(2);
            // Single requires exactly one ShareLine call in the log, so a second share would fail
            // here.
            string line = EnginePlayer.Log.Single(l => l.StartsWith("[AndroidInterface] ShareLine"));
            Assert.Contains("」ここにいた！", line);
            // The image path is built the same way as in the game: the album folder URL first,
            // then the file name appended to it.
            Assert.EndsWith(" image " + GameUtil.ToURL(GameUtil.ToURL(Application.persistentDataPath, "album"), item.FileName), line);
            Assert.Contains(EnginePlayer.Log, l => l.Contains("ShareSuccess: LINE"));
            Assert.Equal(shares + 1, GameConfig.Instance.shareSNSTimes);
            // The new count is in GameConfig and also stored in PlayerPrefs under share_sns_times.
            Assert.Equal(shares + 1, PlayerPrefs.GetInt("share_sns_times"));
            Assert.Empty(UIManager.Instance.ShowingDialogList);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void AFullAlbumAsksDeclineDiscardsTheNewPhotoReplaceSwapsOneAndDeleteRemovesIt()
    {
        Sandbox.Run(() =>
        {
            Play.Returning();
            UserInfo info = UserInfoService.GetUserInfo();
            // With AlbumPage at 1, the six rows written below fill the album, so the next save
            // finds it full.
            info.AlbumPage = 1;
            UserInfoService.SaveUserInfo(info);
            Directory.CreateDirectory(AlbumFile(""));
            for (int i = 1; i <= 6; i++)
            {
                // Each old row is given a real 4×4 JPEG file, so that file deletions can be
                // checked on disk.
                File.WriteAllBytes(AlbumFile("old" + i + ".jpg"), new Texture2D(4, 4).EncodeToJPG());
                TsukumonService.InsertNewAlbumItem(new AlbumItem(i, "old" + i + ".jpg", "2020-1-01"));
            }
            Open(Scene.RoomMain);

            // Full: the confirm asks; declining discards the new photo's file.
            ShootAndSave();
            Assert.Equal(6, TsukumonService.GetAlbumItems().Count);
            // The new photo's file is already on disk while its row waits for the confirm: six
            // rows against seven files.
            Assert.Equal(7, Directory.GetFiles(AlbumFile("")).Length);
            Dialog<UIConfirmDeleteImageHandler>().No();
            EnginePlayer.Frame();
            // Declining removes only the new file; the six old files stay.
            Assert.Equal(6, Directory.GetFiles(AlbumFile("")).Length);
            Assert.DoesNotContain(DialogName.UIScreenshot, UIManager.Instance.ShowingDialogList);

            // Accepting opens the album holding the new photo; the photo chosen makes room for it.
            ShootAndSave();
            // The new photo is the only file whose name does not start with "old".
            string added = Directory.GetFiles(AlbumFile("")).Select(Path.GetFileName).Single(f => !f.StartsWith("old"));
            Dialog<UIConfirmDeleteImageHandler>().Yes();
            Play.Until(() => Object.FindObjectOfType<CollectionController>() != null, 10);
            // The album has loaded once the last slot, index 5, shows row 6, the newest of the old
            // rows.
            Play.Until(() => AlbumHandler.Instance.albumItemsUI[5].Id == 6, 100);
            AlbumHandler album = AlbumHandler.Instance;
            Assert.True(album.back.activeSelf);
            // Slot 2 holds old3, which becomes the photo that makes room for the new one.
            Play.Click(album.albumItemsUI[2].gameObject);
            Dialog<UIConfirmDeleteImageHandler>().Yes();
            // The page reloads after 0.1 s for each texture it had cached.
            EnginePlayer.Seconds(1f);
            Assert.False(File.Exists(AlbumFile("old3.jpg")));
            Assert.Null(TsukumonService.GetAlbumItem(3));
            Assert.Equal(added, TsukumonService.GetAlbumItem(7).FileName);
            Assert.True(File.Exists(AlbumFile(added)));
            // The rows left are 1, 2, 4, 5, 6 and the new 7, so in order the sixth slot now holds
            // 7.
            Assert.Equal(7, album.albumItemsUI[5].Id);

            // Without a photo waiting, a photo opens the share dialog, whose delete removes it.
            Play.Click(album.albumItemsUI[0].gameObject);
            Dialog<UIShareAlbumHandler>().DeleteImage();
            EnginePlayer.Seconds(1f);
            Assert.False(File.Exists(AlbumFile("old1.jpg")));
            Assert.Null(TsukumonService.GetAlbumItem(1));
            // Rows 2, 4, 5, 6 and 7 fill slots 0 to 4, which leaves slot 5 empty at -1.
            Assert.Equal(-1, album.albumItemsUI[5].Id);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }
}
