/*
 * Drives the in-room shop through xUnit facts, each run inside Sandbox.Run with game time advanced
 * by EnginePlayer. InRoom and OpenShop are the shared setup: a returning player is put in the main
 * room with the fever interval zeroed, then the status bar's shop button opens the shop and its
 * handler is fetched from the UI tree. The facts cover the coin package list, the terms dialog
 * handing control back to the shop, the rewarded video that readies and then grants the festival
 * item, the festival room's spawning and timeout, the album page cap and a refused purchase that
 * changes nothing. Dialog state is read from UIManager's showing list after each wait.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shop, the rewarded video and the festival room.</summary>
public class ShopTests
{
    /// <summary>A returning player in the main room, with no fever to come (it would refuse the festival).</summary>
    static void InRoom()
    {
        Play.Returning();
        GameConfig.Instance.feverTimeInterval = 0;
        Navigator.LoadScene(Scene.RoomMain);
        // Both singletons are used through Instance as soon as this returns, so returning earlier
        // could hand the facts null.
        Play.Until(() => RoomManager.Instance != null && UserInfoUI.Instance != null);
    }

    /// <summary>The status bar's shop button; the shop's content once shown.</summary>
    static UIShopHandler OpenShop()
    {
        UserInfoUI.Instance.BuyPoint();
        // One frame lets the shop dialog appear under UIManager before it is searched for; Unity's
        // GetComponentInChildren gives null when nothing matches yet.
        EnginePlayer.Frame();
        return UIManager.Instance.GetComponentInChildren<UIShopHandler>();
    }

    static UICoinPackage[] Packages(UIShopHandler shop)
    {
        // Only active packages are returned, in hierarchy order, which is the order the package-id
        // assertion compares.
        return shop.packageRoot.GetComponentsInChildren<UICoinPackage>();
    }

    static bool Showing(DialogName name)
    {
        return UIManager.IsDialogShowing(name);
    }


    [Fact]
    public void TheShopListsTheServersPointPackagesItsTermsReturnToItAndSupportMailGoesThroughTheDevice()
    {
        Sandbox.Run(() =>
        {
            InRoom();
            UIShopHandler shop = OpenShop();
            Assert.True(shop.coin.activeSelf);
            Assert.False(shop.album.activeSelf);
            Assert.Equal(new[] { "coin_100", "coin_350", "coin_600", "coin_1300" }, Packages(shop).Select(p => p.packageId));
            UICoinPackage first = Packages(shop)[0];
            // The first package's price, sub-label and point label are compared at once as a
            // tuple.
            Assert.Equal(("\\120", "×10個分", "100"), (first.lblPrice.text, first.lblSoul.text, first.lblPoint.text));
            Assert.Equal("100ポイント", first.name);

            shop.SendMail();
            // Mail is not checked by its result but by the line the device call writes to the log.
            Assert.True(Play.Logged("SendMail to support@mail.example"));

            // Terms closed at once: the shop comes back while it still fades out, its content kept,
            // and so do the terms opened again from it; each still closes, the shop lists each
            // package once.
            for (int i = 0; i < 2; i++)
            {
                // The handler is looked up again on each pass rather than reusing shop, so the
                // pass acts on whatever shop is in the tree after the previous terms closed.
                UIManager.Instance.GetComponentInChildren<UIShopHandler>().TermOfUse();
                Assert.True(Showing(DialogName.UITermOfUse));
                // Two frames let the terms dialog finish opening before it is closed.
                EnginePlayer.Frames(2);
                UIManager.Instance.GetComponentInChildren<UITermOfUse>().Close();
                EnginePlayer.Seconds(0.4f);
                // After 0.4 seconds the terms are gone from the showing list and the shop is the
                // only entry, on both passes.
                Assert.Equal(new[] { DialogName.UIShop }, UIManager.Instance.ShowingDialogList);
            }
            // The terms page is shown through the device webview, so its opening and closing are
            // checked in the log.
            Assert.True(Play.Logged("OpenDialogWebview https://api.example/web/page?id=1"));
            Assert.True(Play.Logged("CloseDialogWebview"));
            EnginePlayer.Seconds(1f);
            shop = UIManager.Instance.GetComponentInChildren<UIShopHandler>();
            // After two round trips through the terms the list still holds four packages, so
            // reopening adds no duplicates.
            Assert.Equal(4, Packages(shop).Length);
            shop.Close();
            EnginePlayer.Seconds(1f);
            Assert.Empty(UIManager.Instance.ShowingDialogList);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void WithNoVideoTheRewardErrorShowsAWatchedVideoReadiesTheRewardAndTheNextPressGivesTheFestivalItem()
    {
        Sandbox.Run(() =>
        {
            InRoom();
            UIShopHandler shop = OpenShop();
            UICoinPackage festival = shop.festivalPackage;
            Assert.True(festival.gameObject.activeSelf);
            Assert.True(festival.GetComponent<UIButton>().isEnabled);
            // Two passes show the error path repeats and each time hands control back to the shop.
            for (int i = 0; i < 2; i++)
            {
                UIManager.Instance.GetComponentInChildren<UIShopHandler>().festivalPackage.Buy();
                EnginePlayer.Seconds(1f);
                Assert.Equal(new[] { DialogName.RewardError }, UIManager.Instance.ShowingDialogList);
                UIManager.Instance.GetComponentInChildren<UIRewardError>().Close();
                EnginePlayer.Seconds(1f);
                Assert.Equal(new[] { DialogName.UIShop }, UIManager.Instance.ShowingDialogList);
            }
            Assert.False(UserInfoService.GetUserInfo().IsBoughtFestival);

            // The video SDK's test hook marks a video as watched for this zone; from here on the
            // festival entry takes two presses.
            AdColony.WatchVideoForTest("YOUR_ADCOLONY_ZONE_ID_ANDROID");
            festival = UIManager.Instance.GetComponentInChildren<UIShopHandler>().festivalPackage;
            // The first press after a watched video only switches the button to its receive state
            // and sets readyReceiveReward; the item is not yet granted.
            festival.Buy();
            Assert.Equal(("アイテムを\n受け取る", "receive_button"), (festival.lblButton.text, festival.buttonRenderer.spriteName));
            Assert.True(GameConfig.Instance.readyReceiveReward);
            Assert.False(UserInfoService.GetUserInfo().IsBoughtFestival);

            // The second press grants the item: the festival flag, a full FESTIVAL_TIME and
            // today's date as the last purchase, which later blocks the entry until the next day.
            festival.Buy();
            UserInfo info = UserInfoService.GetUserInfo();
            Assert.True(info.IsBoughtFestival);
            Assert.Equal(UserInfoService.FESTIVAL_TIME, info.RemainFestivalTime);
            Assert.Equal(DateTime.Today, UserInfoService.GetLastTimeBuyFestival().Date);
            Assert.False(festival.GetComponent<UIButton>().isEnabled);
            Assert.Equal("disable_button", festival.buttonRenderer.spriteName);
            Assert.False(GameConfig.Instance.readyReceiveReward);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void TheFestivalItemLoadsTheFestivalRoomWhereUpToTenCreaturesSpawnUntilItsTimeRunsOut()
    {
        Sandbox.Run(() =>
        {
            InRoom();
            // The item is granted directly, bypassing the shop; one frame lets the status bar show
            // its festival button.
            UserInfoService.ReceiveFestivalItem();
            EnginePlayer.Frame();
            Assert.True(UserInfoUI.Instance.festivalButton.activeSelf);
            RoomManager.Instance.UseFestival();
            Assert.True(Showing(DialogName.UIConfirmUseFestival));
            UIManager.Instance.GetComponentInChildren<UIConfirmUseFestivalHandler>().Use();
            Play.Until(() => Navigator.CurrentScene == Scene.RoomFestival && RoomManager.Instance != null, 400);
            Assert.Equal(RoomType.FESTIVAL, RoomManager.Instance.currentRoom);
            // The festival countdown starts at FESTIVAL_TIME and is what the wait below runs down
            // to zero.
            Assert.Equal(UserInfoService.FESTIVAL_TIME, TimeManager.Instance.festivalCount);

            EnginePlayer.Seconds(60f);
            // After 60 seconds ten creatures are in the scene and the room's counter agrees, so
            // spawning stops at ten.
            Assert.Equal(10, UnityEngine.Object.FindObjectsOfType<TsukumonController>().Length);
            Assert.Equal(10, TimeManager.Instance.GetCounter(RoomType.FESTIVAL).CurrentTsuNum);
            FestivalLight lights = UnityEngine.Object.FindObjectOfType<FestivalLight>();
            Assert.Equal(2, lights.lightGroup1.Count);
            // The two light groups alternate, so their first lights are never on at the same time.
            Assert.NotEqual(lights.lightGroup1[0].enabled, lights.lightGroup2[0].enabled);

            // The wait limit is scaled to FESTIVAL_TIME so it grows with the festival's length.
            Play.Until(() => TimeManager.Instance.festivalCount == 0, 40 * UserInfoService.FESTIVAL_TIME);
            // When time runs out the creatures stay in the scene while the counter drops to zero
            // and the festival flag is cleared.
            Assert.Equal(10, UnityEngine.Object.FindObjectsOfType<TsukumonController>().Length);
            Assert.False(UserInfoService.GetUserInfo().IsBoughtFestival);
            Assert.Equal(0, TimeManager.Instance.GetCounter(RoomType.FESTIVAL).CurrentTsuNum);

            // The closing line, once typed out and tapped away, leads back to the main room.
            UIConversationHandler box = UIManager.Instance.GetComponentInChildren<UIConversationHandler>();
            Assert.Equal("百鬼夜行はおしまい！\nお部屋にもどるよ", box.lblContent.text);
            // The line must finish typing before a tap can close it; the extra half second lets
            // the box accept input.
            Play.Until(() => !box.effect.isActive, 200);
            EnginePlayer.Seconds(0.5f);
            // Press, one frame, release at the screen centre makes a tap.
            EnginePlayer.Press(new Vector3(640, 360, 0));
            EnginePlayer.Frame();
            EnginePlayer.Release();
            Play.Until(() => Navigator.CurrentScene == Scene.RoomMain, 2);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void AlbumPagesStopAt13ARefusedPurchaseGrantsNothingAndTheVideoRewardComesOnceADay()
    {
        Sandbox.Run(() =>
        {
            // Setup is done inline rather than through InRoom because the stored user info must be
            // edited before the room loads.
            GameServer server = Play.Returning();
            GameConfig.Instance.feverTimeInterval = 0;
            UserInfo info = UserInfoService.GetUserInfo();
            info.AlbumPage = 13;
            // A last festival purchase stamped now makes the video entry count as already taken
            // today.
            info.LastTimeBuyFestival = Parser.JavaTimestampFromDateTime(DateTime.Now);
            UserInfoService.SaveUserInfo(info);
            Navigator.LoadScene(Scene.RoomMain);
            Play.Until(() => RoomManager.Instance != null && UserInfoUI.Instance != null);
            // Points are read before any purchase so the refused purchase can be compared against
            // them.
            int points = info.Point;
            UIShopHandler shop = OpenShop();

            // The album entry, as the collection's shop shows it.
            shop.album.SetActive(true);
            UICoinPackage album = shop.album.GetComponent<UICoinPackage>();
            Assert.Equal(("album_page", "\\100"), (album.packageId, album.lblPrice.text));
            album.Buy();
            UIConversationHandler box = UIManager.Instance.GetComponentInChildren<UIConversationHandler>();
            // At page 13 the purchase is turned away with a conversation line instead of a store
            // request.
            Play.Until(() => box.lblContent.text == "アルバムは13ページが最大です。", 200);
            info.AlbumPage = 12;
            UserInfoService.SaveUserInfo(info);
            album.Buy();
            // At page 12 the purchase goes ahead and records the album package and its number 5 in
            // the handler's static fields.
            Assert.Equal(("album_page", 5), (UIShopHandler.buyingPackage, UIShopHandler.buyingPackageId));

            // Refused: no cover, no indicator, the points as they were, no receipt to verify.
            Packages(shop)[1].Buy();
            Assert.Equal(("coin_350", 2), (UIShopHandler.buyingPackage, UIShopHandler.buyingPackageId));
            Assert.False(UIManager.Instance.cover.activeSelf);
            // The indicator's showing flag is private and static, so it is read through
            // reflection.
            Assert.False((bool)typeof(UIIndicator).GetField("showing", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null));
            EnginePlayer.Seconds(1f);
            Assert.Equal(points, UserInfoService.GetCurrentPoint());
            Assert.Equal(12, UserInfoService.GetUserInfo().AlbumPage);
            Assert.Equal(points + " pt", UserInfoUI.Instance.lblPt.text);
            // No request path containing purchase reached the server, so nothing was sent for
            // verification.
            Assert.DoesNotContain(server.Requests, r => r.Path.Contains("purchase"));
            Assert.True(Showing(DialogName.UIShop));

            // Taken today: the entry stays disabled and plays no video; the next day it is open again.
            Assert.Equal(("disable_button", false), (shop.festivalPackage.buttonRenderer.spriteName, shop.festivalPackage.GetComponent<UIButton>().isEnabled));
            AdColony.WatchVideoForTest("YOUR_ADCOLONY_ZONE_ID_ANDROID");
            // Even with a watched video ready, the disabled entry neither shows a video nor the
            // reward error.
            shop.festivalPackage.Buy();
            Assert.False(Play.Logged("ShowV4VC"));
            Assert.False(Showing(DialogName.RewardError));
            shop.Close();
            EnginePlayer.Seconds(1f);
            // Moving the last purchase to yesterday and reopening the shop rebuilds the entry from
            // the saved date, which enables it again.
            info.LastTimeBuyFestival = Parser.JavaTimestampFromDateTime(DateTime.Now.AddDays(-1));
            UserInfoService.SaveUserInfo(info);
            shop = OpenShop();
            Assert.Equal(("GreenButton", true), (shop.festivalPackage.buttonRenderer.spriteName, shop.festivalPackage.GetComponent<UIButton>().isEnabled));
            shop.festivalPackage.Buy();
            Assert.True(Play.Logged("ShowV4VC YOUR_ADCOLONY_ZONE_ID_ANDROID: watched"));
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }
}
