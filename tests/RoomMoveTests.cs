/*
 * Drives whole play sessions in a sandbox to check the rooms: a returning player's program is
 * launched, a room scene is loaded, and input is fed through pressed and released screen points,
 * OnClick and OnMouseDown messages and counted frames or seconds. Each test first reshapes stored
 * or in-memory state (level, counters, ad count, banner rows, points), then loads the room so that
 * the room reads that state as it starts. Helpers share the order Returning, state changes, Enter.
 * Each test ends by asserting the engine caught no exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Rooms: the camera, the −10 s skip, moving between rooms, the lights and the TV.</summary>
public class RoomMoveTests
{
    /// <summary>A returning player, without fever (which would take the camera).</summary>
    static void Returning()
    {
        Play.Returning();
        // Set after the program is let in and before any room loads, so no fever starts while the
        // rooms are tested.
        SingletonMono<GameConfig>.Instance.feverTimeInterval = 0;
    }

    static RoomManager Enter(Scene room)
    {
        Navigator.LoadScene(room);
        Play.Until(() => RoomManager.Instance != null && Navigator.CurrentScene == room);
        // The 0.3 s after the scene is current let the room's start steps run before callers read
        // its buttons and camera.
        EnginePlayer.Seconds(0.3f);
        return RoomManager.Instance;
    }

    static bool InRoom(RoomType room)
    {
        return RoomManager.Instance != null && RoomManager.Instance.currentRoom == room;
    }

    static void SetLevel(int level)
    {
        UserInfo info = UserInfoService.GetUserInfo();
        info.Level = level;
        UserInfoService.SaveUserInfo(info);
        // Only the stored user info changes otherwise; this makes the time manager recompute how
        // many creatures a room may hold at the new level.
        TimeManager.Instance.UpdateMaxSpawn();
    }

    /// <summary>Held 200 pixels right of where it went down, the finger turns the rig a degree a frame.</summary>
    static void Turn(int degrees)
    {
        EnginePlayer.Press(new Vector3(640f, 360f, 0f));
        EnginePlayer.Frame();
        EnginePlayer.Press(new Vector3(840f, 360f, 0f));
        // The finger stays 200 px to the right, so each frame adds a degree: Turn(30) leaves the
        // rig at 30° yaw.
        EnginePlayer.Frames(degrees);
        EnginePlayer.Release();
        // The two frames after release let the release be handled before the caller reads the rig
        // or a door.
        EnginePlayer.Frames(2);
    }

    /// <summary>The main room's counter at 45 s with no creature out, before the room loads.</summary>
    static RoomCounter CounterAt45()
    {
        // Must be called before Enter, since the room reads the counter when it loads; CanMinus10s
        // lets the −10 s button show.
        RoomCounter counter = TimeManager.Instance.GetCounter(RoomType.ROOM_MAIN);
        counter.CurrentTsuTime = 45f;
        counter.CurrentTsuNum = 0;
        counter.CanMinus10s = true;
        return counter;
    }


    [Fact]
    public void ADragTurnsTheRoomCameraChangeCamCyclesItsPositionsAndATappedCreatureIsLockedOn()
    {
        Sandbox.Run(() =>
        {
            Returning();
            // One creature counted as out, so the room loads with a creature to tap at the end.
            CounterAt45().CurrentTsuNum = 1;
            RoomManager room = Enter(Scene.RoomMain);
            Transform rig = MoveCamera.Instance.transform;
            Assert.Equal(room.defCamPos_Kitchen, rig.position);

            Turn(30);
            // Precision 0 compares the rounded yaw; the drag turns the rig but leaves its
            // position.
            Assert.Equal(30f, rig.eulerAngles.y, 0);
            Assert.Equal(room.defCamPos_Kitchen, rig.position);

            // Four camera positions, indexes 0 to 3; the fifth call wraps back to index 0.
            foreach (int i in new[] { 0, 1, 2, 3, 0 })
            {
                room.ChangeCam();
                Assert.Equal(room.camPositions[i].position, rig.position);
            }

            // A tapped creature: the rig locks on and turns to it.
            TsukumonController creature = Object.FindObjectOfType<TsukumonController>();
            creature.SendMessage("OnMouseDown");
            EnginePlayer.Seconds(3f);
            Assert.Same(creature.gameObject, MoveCamera.Instance.target);
            Assert.True(MoveCamera.Instance.aimingOffBtn.activeSelf);
            // The rig's forward must point within 1° of the line from the rig to the creature's
            // centre.
            Assert.InRange(Vector3.Angle(rig.forward, creature.CharacterCenter - rig.position), 0f, 1f);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void AtFortyFiveSecondsTheMinus10sButtonShowsAndAPressLeaves35AndHidesIt()
    {
        Sandbox.Run(() =>
        {
            Returning();
            RoomCounter counter = CounterAt45();
            RoomManager room = Enter(Scene.RoomMain);
            Assert.True(room.btnMinus10s.activeSelf);

            float before = counter.CurrentTsuTime;
            Play.Click(room.btnMinus10s);
            // The press subtracts at once: 45 − 10 = 35, checked to three decimals.
            Assert.Equal(before - 10f, counter.CurrentTsuTime, 3);
            EnginePlayer.Frame();
            // One frame later the counter has run down a little further, so it lies just below 35.
            Assert.InRange(counter.CurrentTsuTime, 34.5f, 35f);
            Assert.False(room.btnMinus10s.activeSelf);
            // Each normal ad shown raises AdCounter; the rare-ad test below starts it at 10.
            Assert.Equal(1, TimeManager.Instance.AdCounter);
            Assert.True(Play.Logged("[Adfurikun] ShowNormalInters"));
            Assert.True(Play.Logged("action=ad_NORMAL_AD_ID_PLACEHOLDER"));

            room.EnableMinusButton(RoomType.ROOM_MAIN);
            EnginePlayer.Frame();
            Assert.True(room.btnMinus10s.activeSelf);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void AtLevel12TheKitchenDoorShowsWhenFacedLoadsTheKitchenAndTheKitchenRunsItsOwnCounterAndItsDoorLeadsBack()
    {
        Sandbox.Run(() =>
        {
            Returning();
            // Level 12 unlocks the kitchen; the notice and the door both show on entering the main
            // room.
            SetLevel(12);
            RoomManager main = Enter(Scene.RoomMain);
            Assert.True(main.newRoomNoti.activeSelf);
            GameObject door = MoveCamera.Instance.moveRoomKitchen;
            Assert.True(door.activeSelf);
            // A quarter turn takes the door out of view; 90 + 270 = 360 faces it again.
            Turn(90);
            Assert.False(door.activeSelf);
            Turn(270);
            Assert.True(door.activeSelf);

            Play.Click(door);
            Play.Until(() => InRoom(RoomType.ROOM_KITCHEN), 40);
            Assert.Equal(Scene.RoomKitchen, Navigator.CurrentScene);
            Assert.Equal("on", PlayerPrefs.GetString("is_move_kitchen"));
            RoomManager kitchen = RoomManager.Instance;
            RoomCounter counter = TimeManager.Instance.GetCounter(RoomType.ROOM_KITCHEN);
            // The main counter is moved to 5 s, away from the kitchen's value, so the label
            // matching the kitchen counter shows it is fed from the kitchen's own counter.
            TimeManager.Instance.GetCounter(RoomType.ROOM_MAIN).CurrentTsuTime = 5f;
            float before = counter.CurrentTsuTime;
            EnginePlayer.Seconds(2f);
            // Two seconds of play take 2 s off the kitchen counter, to one decimal; the label
            // shows the truncated whole seconds, such as 43.7 s as "43".
            Assert.Equal(before - 2f, counter.CurrentTsuTime, 1);
            Assert.Equal(((int)counter.CurrentTsuTime).ToString(), kitchen.lblRemainSpawnTime.text);

            // The door back stands behind the kitchen's start.
            Assert.False(MoveCamera.Instance.moveRoomMain.activeSelf);
            Turn(180);
            Assert.True(MoveCamera.Instance.moveRoomMain.activeSelf);
            Play.Click(MoveCamera.Instance.moveRoomMain);
            Play.Until(() => InRoom(RoomType.ROOM_MAIN), 40);
            // Having visited the kitchen, the main room no longer shows the new-room notice.
            Assert.False(RoomManager.Instance.newRoomNoti.activeSelf);

            // At level 27 the entrance door stands behind the main room's start; coming back from
            // the entrance, the camera stands at the entrance side.
            SetLevel(27);
            // The second of frames lets the room react to the new level before the door is
            // checked.
            EnginePlayer.Seconds(1f);
            Assert.False(MoveCamera.Instance.moveRoomEntrance.activeSelf);
            Turn(180);
            Assert.True(MoveCamera.Instance.moveRoomEntrance.activeSelf);
            Play.Click(MoveCamera.Instance.moveRoomEntrance);
            Play.Until(() => InRoom(RoomType.ROOM_ENTRANCE), 40);
            Assert.True(MoveCamera.Instance.moveRoomMain.activeSelf);
            Play.Click(MoveCamera.Instance.moveRoomMain);
            Play.Until(() => InRoom(RoomType.ROOM_MAIN), 40);
            EnginePlayer.Frame();
            Assert.Equal(RoomManager.Instance.defCamPos_Entrance, MoveCamera.Instance.transform.position);
            Assert.Equal(180f, MoveCamera.Instance.transform.eulerAngles.y, 1);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    /// <summary>The machine's clock read in a zone where it is now 10 p.m.</summary>
    static void AtNight(Action body)
    {
        // Hours to add to UTC to reach 22:00, folded to −9…14. At 03 UTC: (22 − 3 + 24) % 24 = 19,
        // above 14, so −5.
        int offset = (22 - DateTime.UtcNow.Hour + 24) % 24;
        offset = offset > 14 ? offset - 24 : offset;
        string zone = Environment.GetEnvironmentVariable("TZ");
        // Etc zones invert the sign, so an offset of −5 becomes Etc/GMT+5, UTC−5, and 03 − 5 gives
        // 22:00.
        Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (offset > 0 ? "-" : "+") + Math.Abs(offset));
        // TimeZoneInfo caches the local zone, so the cache is cleared for the new TZ to take
        // effect, and cleared again after TZ is restored.
        TimeZoneInfo.ClearCachedData();
        try
        {
            body();
        }
        finally
        {
            // Restores the earlier value; a null one removes the variable again.
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void TheLightSwitchSetOffStaysOffAfterReloadingTheRoom()
    {
        Sandbox.Run(() => AtNight(() =>
        {
            Returning();
            RoomManager room = Enter(Scene.RoomMain);
            LightController light = LightController.Instance;
            Assert.Equal(TimeOfDay.NIGHT, light.time);
            Assert.True(light.nightLight.activeSelf);
            Assert.True(room.btnLightSwitch.activeSelf);

            Play.Click(room.btnLightSwitch);
            EnginePlayer.Frame();
            Assert.True(light.lightOff);
            Assert.False(light.nightLight.activeSelf);
            Assert.True(light.spotLight.activeSelf);

            // Loading Top and waiting two frames unloads the room, so the next Enter builds a
            // fresh LightController from saved state.
            Navigator.LoadScene(Scene.Top);
            EnginePlayer.Frames(2);
            Enter(Scene.RoomMain);
            light = LightController.Instance;
            Assert.True(light.lightOff);
            Assert.False(light.nightLight.activeSelf);
            // With the light off, one pixel light is left.
            Assert.Equal(1, QualitySettings.pixelLightCount);
            Assert.Empty(EnginePlayer.Exceptions);
        }));
    }

    [Fact]
    public void TheTVShowsTheDownloadedBannerImagesAndABannerOfASceneLoadsIt()
    {
        Sandbox.Run(() =>
        {
            Returning();
            // Banner 2 becomes a page change to the Exchange scene for Android, saved before the
            // room loads so the TV picks it up.
            BannerItem news = BannerService.GetBannerItem(2);
            news.ActionType = ActionType.CHANGE_PAGE;
            news.ActionLink = new List<object> { new Dictionary<string, object> { { "device_type", "ANDROID" }, { "action_link", "Exchange" } } };
            CRUDFactory.GetCRUDByModel<BannerItem>().Update(news);
            RoomManager room = Enter(Scene.RoomMain);
            // The TV shows its pictures only after both downloaded images are in the room.
            Play.Until(() => room.tvImages.Length == 2, 100);
            TVController tv = TVController.Instance;
            Material screen = room.tvRenderer.material;

            // The default picture: a tap opens the fixed page.
            tv.SendMessage("OnMouseDown");
            // The default picture's tap opens one URL and no scene.
            Assert.Single(EnginePlayer.OpenedURLs);

            Play.Click(tv.button.gameObject);
            Play.Click(tv.button.gameObject);
            // Two presses step to the picture of resource 1; its PNG bytes must equal the
            // downloaded file.
            Assert.Equal(File.ReadAllBytes(ResourceService.GetResourceLink(1, true)), ((Texture2D)screen.mainTexture).EncodeToPNG());
            tv.SendMessage("OnMouseDown");
            Assert.Equal("https://game.example/campaign", EnginePlayer.OpenedURLs[1]);

            Play.Click(tv.button.gameObject);
            // The third press shows the second downloaded image; its tap loads the Exchange scene
            // on the next frame.
            Assert.Same(room.tvImages[1], screen.mainTexture);
            tv.SendMessage("OnMouseDown");
            EnginePlayer.Frame();
            Assert.Equal(Scene.Exchange, Navigator.CurrentScene);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void BelowLevel12NoKitchenDoorRecordingRefusesAMoveAndTheTenthAdIsTheRareOne()
    {
        Sandbox.Run(() =>
        {
            Returning();
            RoomCounter counter = CounterAt45();
            // At 10 ads shown, the room offers the rare ad instead of the −10 s button.
            TimeManager.Instance.AdCounter = 10;
            RoomManager room = Enter(Scene.RoomMain);

            // The tenth ad: the rare-ad popup takes the button's place; its tap shows the rare one.
            Assert.False(room.btnMinus10s.activeSelf);
            Assert.True(room.adTsuPopup.activeSelf);
            Play.Click(room.adTsuPopup);
            EnginePlayer.Frame();
            Assert.True(Play.Logged("[Adfurikun] ShowRareInters"));
            // The rare ad resets the count to 0 and, like the normal one, takes 10 s off 45.
            Assert.Equal(0, TimeManager.Instance.AdCounter);
            Assert.InRange(counter.CurrentTsuTime, 34.5f, 35f);
            Assert.False(room.adTsuPopup.activeSelf);

            // Level 1 faces the kitchen door without its shortcut.
            Assert.False(MoveCamera.Instance.moveRoomKitchen.activeSelf);
            Assert.False(room.newRoomNoti.activeSelf);

            // Recording, neither the room's move nor a room button leaves.
            Assert.DoesNotContain(DialogName.UIConversation, UIManager.Instance.ShowingDialogList);
            // The first tap starts recording; the second, further down, stops it.
            room.OnTapRecordLobi();
            room.MoveRoomKitchen();
            // A made-up LoadLevelOnClick stands for any room button leading to the entrance.
            GameObject toEntrance = new GameObject("ToEntrance");
            toEntrance.AddComponent<LoadLevelOnClick>().scene = Scene.RoomEntrance;
            Play.Click(toEntrance);
            EnginePlayer.Seconds(1f);
            Assert.Equal(Scene.RoomMain, Navigator.CurrentScene);
            Assert.Contains(DialogName.UIConversation, UIManager.Instance.ShowingDialogList);
            // The refused kitchen move never stored is_move_kitchen, so the key reads as empty.
            Assert.Equal("", PlayerPrefs.GetString("is_move_kitchen"));

            // Stopped, the button loads the room.
            room.OnTapRecordLobi();
            Play.Click(toEntrance);
            Play.Until(() => InRoom(RoomType.ROOM_ENTRANCE), 10);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void TheRoomsButtonsOpenTheExchangeAndTheCollectionAndTheirBackButtonsBringTheRoom()
    {
        Sandbox.Run(() =>
        {
            Returning();
            UserInfo info = UserInfoService.GetUserInfo();
            info.Point = 350;
            UserInfoService.SaveUserInfo(info);
            // 350 points are saved before the room loads, enough for the exchange below.
            Enter(Scene.RoomMain);

            Play.Click(GameObject.Find("ToExchange"));
            Play.Until(() => Object.FindObjectOfType<ExchangeController>() != null, 10);
            EnginePlayer.Frame();
            Play.Click(Object.FindObjectOfType<ExchangeController>().radarGrid.FindChild("2").gameObject);
            // Taps through the item's conversation before the confirm dialog exchanges it.
            Play.Conversation();
            UIManager.Instance.GetComponentInChildren<UIConfirmExchangeHandler>().Exchange();
            // The exchange costs 300 here: 350 − 300 = 50.
            Assert.Equal(50, UserInfoService.GetUserInfo().Point);
            Play.Click(GameObject.Find("ToRoomMain"));
            Play.Until(() => InRoom(RoomType.ROOM_MAIN), 10);

            Play.Click(GameObject.Find("ToCollection"));
            Play.Until(() => Object.FindObjectOfType<AlbumHandler>() != null, 10);
            Play.Click(GameObject.Find("ToRoomMain"));
            Play.Until(() => InRoom(RoomType.ROOM_MAIN), 10);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }
}
