/*
 * Covers level-up, radar and magic card items, and point exchange, each case inside Sandbox.Run.
 * Returning sets the points and keeps fever off, GoTo loads a scene and waits for one of its
 * scripts, Creature makes a creature appear in the main room, and Catch taps it until it is
 * caught. Info reads the stored user row, and Play.Conversation gives the lines the game says, so
 * the asserts compare points, item uses and magic state after each click.
 */
using UnityEngine;
using Xunit;

/// <summary>Level-up, items (radar, magic) and exchange.</summary>
public class ItemTests
{
    /// <summary>A returning player, without fever (it would cover the room), with these points.</summary>
    static void Returning(int points)
    {
        Play.Returning();
        // The interval and the last fever time are both zeroed; the fever case later sets the
        // interval back to 30, and fever then starts within the wait.
        GameConfig.Instance.feverTimeInterval = 0;
        UserInfo info = UserInfoService.GetUserInfo();
        info.Point = points;
        info.LastFeverTime = 0;
        UserInfoService.SaveUserInfo(info);
    }

    /// <summary>Loads the scene, run until its script T has started.</summary>
    static T GoTo<T>(Scene scene) where T : MonoBehaviour
    {
        Navigator.LoadScene(scene);
        Play.Until(() => Object.FindObjectOfType<T>() != null);
        // One more frame after the script appears, so that it has started before it is returned.
        EnginePlayer.Frame();
        return Object.FindObjectOfType<T>();
    }

    static UserInfo Info()
    {
        // Reads the user row with id 1 from the CRUD, so the asserts see what was saved.
        return CRUDFactory.GetCRUDByModel<UserInfo>().FindById(1);
    }

    static T Dialog<T>() where T : GUIBaseDialogHandler
    {
        return UIManager.Instance.GetComponentInChildren<T>();
    }

    static TsukumonController Creature()
    {
        // The main room's spawn counter is set to 0.1 so that a creature spawns, which the loop
        // below then waits for.
        TimeManager.Instance.GetCounter(RoomType.ROOM_MAIN).CurrentTsuTime = 0.1f;
        Play.Until(() => Object.FindObjectOfType<TsukumonController>() != null, 100);
        return Object.FindObjectOfType<TsukumonController>();
    }

    static void Catch(TsukumonController creature)
    {
        // Six OnMouseDown messages, a frame apart, are the taps that a catch takes.
        for (int i = 0; i < 6; i++)
        {
            creature.gameObject.SendMessage("OnMouseDown");
            EnginePlayer.Frame();
        }
    }

    /// <summary>The items dialog as the room's menu opens it.</summary>
    static UIItemDialogHandler Items()
    {
        // ShowDialog is called directly, the same way the room's menu opens this dialog.
        UIManager.Instance.ShowDialog(DialogName.UIItemsDialog);
        return Dialog<UIItemDialogHandler>();
    }

    [Fact]
    public void WithEnoughPointsTheLevelUpButtonShowsAndRaisesTheLevelForItsCost()
    {
        Sandbox.Run(() =>
        {
            Returning(150);
            GoTo<RoomManager>(Scene.RoomMain);
            UserInfoUI ui = UserInfoUI.Instance;
            Assert.True(ui.lvUpButton.activeSelf);
            Assert.Equal("100 pt", ui.lbUpCost.text);
            // Level 1 with 150 points, and the next level costs 100.
            Assert.Equal(("1", "150 pt", "Next  100pt"), (ui.lblLv.text, ui.lblPt.text, ui.lblNextPoint.text));

            Play.Click(ui.lvUpButton);
            // 150 − 100 leaves 50 points at level 2, and the next level then costs 200.
            Assert.Equal((2, 50), (Info().Level, Info().Point));
            Assert.True(Dialog<UILevelUpHandler>().case2.activeSelf);
            Assert.Equal(("2", "50 pt", "Next  200pt"), (ui.lblLv.text, ui.lblPt.text, ui.lblNextPoint.text));
            Assert.False(ui.lvUpButton.activeSelf);
            // At level 2 the main room spawns up to two creatures at once.
            Assert.Equal(2, TimeManager.Instance.GetCounter(RoomType.ROOM_MAIN).MaxTsuSpawnNum);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void ANormalRadarCostsItsPriceAndPointsAtACreatureAMagicCardSetsItsFactorsUntilItsTimeIsOver()
    {
        Sandbox.Run(() =>
        {
            Returning(100);
            // Item 1 is the normal radar and item 6 the super deluxe magic card, as the sprite
            // names confirm.
            ItemService.AddItem(1);
            ItemService.AddItem(6);
            RoomManager room = GoTo<RoomManager>(Scene.RoomMain);
            TsukumonController creature = Creature();

            UIItemDialogHandler items = Items();
            Assert.Equal(("radar_normal", "magic_super_deluxe"), (items.sprRadarImage.spriteName, items.sprMagicCardImage.spriteName));
            Play.Click(items.btnRadar.gameObject);
            UIConfirmUseItemHandler confirm = Dialog<UIConfirmUseItemHandler>();
            Assert.Equal("30Pt", confirm.lblPrice.text);
            confirm.Use();
            // The normal radar costs 30, so 100 points drop to 70.
            Assert.Equal((70, true, SubItemType.NORMAL), (Info().Point, Info().UseRadar, Info().RadarType));
            Assert.True(room.radarObject1.activeSelf);
            EnginePlayer.Frame();
            Transform radar = room.radarObject1.transform;
            // A dot product above 0.99 keeps the radar within about 8 degrees of the direction to
            // the creature.
            Assert.True(Vector3.Dot(radar.forward, (creature.transform.position - radar.position).normalized) > 0.99f);

            // The super deluxe card is free: the conversations, then its magic (the only one of the tier).
            Play.Click(Items().btnMagicCard.gameObject);
            Assert.Equal("さ～～～、魔法をかけるよ！", Play.Conversation());
            Assert.Null(MagicManager.Instance.CurrentMagic);
            Assert.Equal("ポイントが5倍になる魔法！", Play.Conversation());
            // Magic 5 runs for 600, which is the remaining time the asserts below count down.
            Assert.Equal((5, 5, 600f), (MagicManager.Instance.CurrentMagic.Id, Info().MagicId, TimeManager.Instance.remainMagicTime));
            // Still 70: using the card cost no points.
            Assert.Equal(70, Info().Point);

            // A catch takes the radar down and gives five times the points.
            Catch(creature);
            Assert.False(room.radarObject1.activeSelf);
            Assert.False(Info().UseRadar);
            // The Point objects number the creature's points × 5 / 10 in integer division: a
            // creature worth 20 gives 20 × 5 / 10 = 10.
            Assert.Equal(TsukumonService.GetTsukumon(creature.Id).Point * 5 / 10, Object.FindObjectsOfType<Point>().Length);

            float left = TimeManager.Instance.remainMagicTime;
            EnginePlayer.Seconds(10f);
            // The time checked to one decimal place: ten seconds on, 10 less is left.
            Assert.Equal(left - 10f, TimeManager.Instance.remainMagicTime, 1);
            Assert.Equal(GameUtil.FormatTime(left - 10f), UserInfoUI.Instance.lblMagicTime.text);
            // Nine minutes on, the last second.
            TimeManager.Instance.remainMagicTime = 1f;
            EnginePlayer.Seconds(0.9f);
            Assert.NotNull(MagicManager.Instance.CurrentMagic);
            // At 0.9 of the last second the magic is still on; at 1.1 it has ended.
            EnginePlayer.Seconds(0.2f);
            Assert.Null(MagicManager.Instance.CurrentMagic);
            Assert.Equal("", UserInfoUI.Instance.lblMagicTime.text);
            Assert.Equal("魔法がとけたみたいだね", Play.Conversation());
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void AnItemExchangedWithEnoughPointsIsOwnedAndSoldOutWithTooFewNothingChanges()
    {
        Sandbox.Run(() =>
        {
            Returning(350);
            ExchangeController exchange = GoTo<ExchangeController>(Scene.Exchange);
            UIExchangeItem radar = exchange.radarGrid.FindChild("2").GetComponent<UIExchangeItem>();
            // Item 2 costs 300 and is not covered, so it is not yet sold out.
            Assert.Equal(("300Pt", false), (radar.lblPrice.text, radar.cover.activeSelf));

            Play.Click(radar.gameObject);
            Assert.Equal("3回使えるレーダー", Play.Conversation());
            UIConfirmExchangeHandler confirm = Dialog<UIConfirmExchangeHandler>();
            Assert.Equal(("radar_deluxe", "300Pt"), (confirm.itemImage.spriteName, confirm.lblPrice.text));
            // Waiting a quarter second lets the confirm's own line follow the item's description
            // line.
            EnginePlayer.Seconds(0.25f);
            Assert.Equal("このアイテムとポイントを引換えする？", Play.Conversation());
            confirm.Exchange();
            // 350 − 300 leaves 50, and the radar then has three uses.
            Assert.Equal(50, Info().Point);
            Assert.Equal(3, CRUDFactory.GetCRUDByType<UserItemCrud>().FindById(2).RemainUseTimes);
            Assert.True(radar.cover.activeSelf);
            Assert.Equal("50 pt", UserInfoUI.Instance.lblPt.text);
            Play.Click(radar.gameObject);
            // Clicking a covered item only gives a line, with no new exchange.
            Assert.Equal("もう必要ないようじゃな", Play.Conversation());

            Play.Click(exchange.transform.FindChild("ShowMagicCard").gameObject);
            Assert.False(exchange.radarGrid.gameObject.activeSelf);
            UIExchangeItem card = exchange.magicCardGrid.FindChild("3").GetComponent<UIExchangeItem>();
            Assert.Equal("1500Pt", card.lblPrice.text);
            // The card costs 1500, more than the 50 left, so it is refused and nothing changes.
            Play.Click(card.gameObject);
            Assert.Equal("ポイントが足りないみたい……", Play.Conversation());
            Assert.Equal(50, Info().Point);
            Assert.False(ItemService.IsItemSoldOut(6));
            Assert.Empty(UIManager.Instance.ShowingDialogList);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void TheLevelUpButtonWaitsForTheCostAndAFeverHidesItAndRefusesMagicCards()
    {
        Sandbox.Run(() =>
        {
            Returning(90);
            // Item 4 is the normal magic card, the only card owned until item 5 is added.
            ItemService.AddItem(4);
            GoTo<RoomManager>(Scene.RoomMain);
            UserInfoUI ui = UserInfoUI.Instance;
            // 90 points are short of the cost of 100, so the button is hidden.
            Assert.False(ui.lvUpButton.activeSelf);
            // What a collected point sprite calls.
            ui.CollectPoint();
            // One collected point adds 10, which reaches 100 and shows the button.
            Assert.True(ui.lvUpButton.activeSelf);
            Assert.Equal(100, Info().Point);

            GameConfig.Instance.feverTimeInterval = 30;
            Play.Until(() => TimeManager.Instance.IsFeverTime, 10);
            EnginePlayer.Frame();
            // Fever hides the level-up button even with enough points.
            Assert.False(ui.lvUpButton.activeSelf);
            // The normal card: its confirm takes nothing.
            Play.Click(Items().btnMagicCard.gameObject);
            Dialog<UIConfirmUseItemHandler>().Use();
            Assert.Equal("フィーバータイム中は魔法のお札は使えないよ。もう少し待ってね", Play.Conversation());
            Assert.Equal(100, Info().Point);
            // The deluxe card keeps its uses.
            ItemService.AddItem(5);
            Play.Click(Items().btnMagicCard.gameObject);
            // The deluxe card is refused straight away, without a confirm, and keeps its three
            // uses.
            Assert.Equal("フィーバータイム中は魔法のお札は使えないよ。もう少し待ってね", Play.Conversation());
            Assert.Equal(3, ItemService.GetUserItem(ItemType.MAGIC_CARD, SubItemType.DELUXE).RemainUseTimes);
            Assert.Null(MagicManager.Instance.CurrentMagic);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void TheItemsDialogShowsTheBestTierADeluxeRadarSpendsADailyUseAndANormalOneNeedsItsPrice()
    {
        Sandbox.Run(() =>
        {
            Returning(20);
            RoomManager room = GoTo<RoomManager>(Scene.RoomMain);
            Items();
            // With no items the dialog does not open; only a line is said.
            Assert.Equal("まだアイテムは持ってないみたい・・", Play.Conversation());
            Assert.DoesNotContain(DialogName.UIItemsDialog, UIManager.Instance.ShowingDialogList);

            ItemService.AddItem(1);
            ItemService.AddItem(2);
            TsukumonController creature = Creature();
            UIItemDialogHandler items = Items();
            // With items 1 and 2 both owned, the deluxe radar is shown, with its three uses.
            Assert.Equal(("radar_deluxe", "3"), (items.sprRadarImage.spriteName, items.lblRadarNum.text));
            Assert.False(items.btnMagicCard.isEnabled);
            Play.Click(items.btnMagicCard.gameObject);
            // The magic card button is disabled without a card, so clicking it leaves the dialog
            // open.
            Assert.True(UIManager.IsDialogShowing(DialogName.UIItemsDialog));
            Play.Click(items.btnRadar.gameObject);
            Assert.True(room.radarObject2.activeSelf);
            // The deluxe radar takes a use, 3 to 2, and no points.
            Assert.Equal((2, 20), (ItemService.GetUserItem(ItemType.RADAR, SubItemType.DELUXE).RemainUseTimes, Info().Point));
            Play.Click(Items().btnRadar.gameObject);
            // A second radar is refused while one is active.
            Assert.Equal("既にレーダーを使用しているよ。", Play.Conversation());

            Catch(creature);
            Assert.False(room.IsAlreadyUseRadar());
            Play.Click(Items().btnRadar.gameObject);
            // With the creature caught, a new radar finds nothing and says so.
            Assert.EndsWith("はいないみたい・・", Play.Conversation());

            // Today's uses spent, the normal radar shows; its price is more than the points.
            UserItem deluxe = ItemService.GetUserItem(ItemType.RADAR, SubItemType.DELUXE);
            deluxe.RemainUseTimes = 0;
            CRUDFactory.GetCRUDByType<UserItemCrud>().Update(deluxe);
            Creature();
            items = Items();
            Assert.Equal("radar_normal", items.sprRadarImage.spriteName);
            Play.Click(items.btnRadar.gameObject);
            Dialog<UIConfirmUseItemHandler>().Use();
            // The normal radar's price of 30 is more than the 20 points, so it is refused and the
            // points stay at 20.
            Assert.Equal("ポイントが足りないみたい……", Play.Conversation());
            Assert.Equal(20, Info().Point);
            Assert.False(room.IsAlreadyUseRadar());
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }
}
