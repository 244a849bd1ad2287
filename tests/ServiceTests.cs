/*
 * Checks the level, spawn and item services directly against the data layer, with no scene loaded.
 * Each test inserts its own master rows through CRUDFactory into the fresh data folder that
 * Sandbox.Run provides, then calls the static services and reads back the stored user. The level
 * test follows points, unlock lists and spawn picks across several level-ups. The item test buys
 * items, uses one up, and after a restart over the same data sees its uses restored the next day.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class ServiceTests
{
    private static void Creature(int id, int level, RoomType room)
    {
        // A creature row: the level that unlocks it and the room it appears in.
        CRUDFactory.GetCRUDByModel<Tsukumon>().Insert(new Tsukumon { Id = id, Level = level, Room = room });
    }

    private static void Level(int id, int cost, int max)
    {
        // A level row: cost is the points LevelUp takes to reach this level, and max is that
        // level's cap on creatures in a room.
        CRUDFactory.GetCRUDByModel<PlayerLevel>().Insert(new PlayerLevel { Id = id, LvupPoint = cost, MaxTsukumonNum = max });
    }

    [Fact]
    public void LevelUpPaysTheCostUnlocksNewCreaturesAndNormalSpawnsPickTheOthers()
    {
        Sandbox.Run(() =>
        {
            Level(1, 0, 1); Level(2, 100, 2); Level(3, 200, 2); Level(4, 0, 2);
            Creature(1, 1, RoomType.ROOM_MAIN); Creature(2, 2, RoomType.ROOM_MAIN);
            Creature(3, 3, RoomType.ROOM_MAIN); Creature(12, 4, RoomType.ROOM_KITCHEN);
            // Points start at 250. Level 2 costs 100 and level 3 costs 200, so the first level-up
            // succeeds and the next one is 50 short.
            UserInfoService.SaveUserInfo(new UserInfo { Level = 1, Point = 250, LastUnlockedTsukumon = new List<int>() });
            TsukumonService.UpdateHuntedTimes(1);

            // Level 1 to 2: 250 − 100 leaves 150. The creature cap rises from 1 to 2, hence
            // NEW_TSUKUMON_MAXNUM.
            Assert.Equal(LevelUpResult.NEW_TSUKUMON_MAXNUM, UserInfoService.LevelUp());
            // u is fetched once, yet the asserts after later level-ups expect it to show them, so
            // they rely on this same object being updated.
            UserInfo u = UserInfoService.GetUserInfo();
            Assert.Equal((2, 150), (u.Level, u.Point));
            // Level 3 costs 200 and only 150 is held, so nothing changes.
            Assert.Equal(LevelUpResult.NONE, UserInfoService.LevelUp());
            Assert.Equal((2, 150), (u.Level, u.Point));
            UserInfoService.CachePoint(50);
            // Adding 50 gives 200, exactly level 3's cost, which leaves 0. Creatures 2 and 3 are
            // recorded as newly unlocked.
            Assert.Equal(LevelUpResult.NEW_TSUKUMON, UserInfoService.LevelUp());
            Assert.Equal((3, 0), (u.Level, u.Point));
            Assert.Equal(new List<int> { 2, 3 }, u.LastUnlockedTsukumon);
            Assert.Equal(2, UserInfoService.GetMaxTsukumonNumAtCurrentLevel(RoomType.ROOM_MAIN));

            // The new ones come through GetLastUnlockedTsukumon; a normal spawn is creature 1.
            Assert.Equal(2, UserInfoService.GetNewTsukumonNum(RoomType.ROOM_MAIN));
            Assert.Contains(UserInfoService.GetLastUnlockedTsukumon(RoomType.ROOM_MAIN), new[] { 2, 3 });
            // Creature 1 was hunted at the start, and 2 and 3 are still new, so 20 normal spawns
            // in a row all pick creature 1.
            for (int i = 0; i < 20; i++)
                Assert.Equal(1, TsukumonService.RandomTsukumonInLevel(RoomType.ROOM_MAIN).Id);
            TsukumonService.UpdateHuntedTimes(2);
            UserInfoService.UpdateLastUnlockedTsukumon(2);
            // Once creature 2 is hunted and removed from the unlocked list, 3 is the one left.
            Assert.Equal(3, UserInfoService.GetLastUnlockedTsukumon(RoomType.ROOM_MAIN));
            // A creature of the level never caught and not new (master data added later) comes first.
            Creature(5, 1, RoomType.ROOM_MAIN);
            for (int i = 0; i < 20; i++)
                Assert.Equal(5, TsukumonService.RandomTsukumonInLevel(RoomType.ROOM_MAIN).Id);

            // Level 4 costs 0 and unlocks kitchen creature 12, a room not reached before, hence
            // NEW_TSUKUMON_ROOM_MAXNUM.
            Assert.Equal(LevelUpResult.NEW_TSUKUMON_ROOM_MAXNUM, UserInfoService.LevelUp());
            Assert.Equal(12, UserInfoService.GetLastUnlockedTsukumon(RoomType.ROOM_KITCHEN));
            // Creatures 1 and 2 are the ones hunted, so the count is 2.
            Assert.Equal(2, TsukumonService.GetHuntedNum());
        });
    }

    [Fact]
    public void ExchangedDeluxeItemHasItsUsesBackTheNextDay()
    {
        Sandbox.Run(() =>
        {
            CRUD<Item> items = CRUDFactory.GetCRUDByModel<Item>();
            // The radar is a deluxe item with three uses per day (TimesCheck, LimitTimes 3).
            items.Insert(new Item { Id = 2, Type = ItemType.RADAR, SubType = SubItemType.DELUXE, BuyPoint = 300, TimesCheck = true, LimitTimes = 3 });
            items.Insert(new Item { Id = 6, Type = ItemType.MAGIC_CARD, SubType = SubItemType.SUPER_DELUXE, BuyPoint = 100 });
            UserInfoService.SaveUserInfo(new UserInfo { Level = 1, Point = 400, LastUnlockedTsukumon = new List<int>() });
            Assert.False(ItemService.HasAnyItem());

            ItemService.BuyItem(2);
            ItemService.BuyItem(6);
            // The two prices, 300 and 100, use up the 400 points exactly.
            Assert.Equal(0, UserInfoService.GetCurrentPoint());
            Assert.True(ItemService.IsItemSoldOut(2));
            Assert.False(ItemService.HasAnyItem(ItemType.RADAR, SubItemType.NORMAL));
            Assert.True(ItemService.HasAnyItemByType(ItemType.MAGIC_CARD));
            // Three uses exhaust the radar's daily limit.
            for (int i = 0; i < 3; i++)
                ItemService.UseDeluxeItem(ItemType.RADAR, SubItemType.DELUXE);

            // After the restart, only stored data remains: the exhausted radar must read 0 uses.
            Sandbox.Restart(() =>
            {
                UserItem radar = ItemService.GetUserItem(ItemType.RADAR, SubItemType.DELUXE);
                Assert.Equal(0, radar.RemainUseTimes);
                // Moving the last use back one day is expected to restore the full three uses on
                // the next read.
                radar.LastUseTime = Parser.JavaTimestampFromDateTime(DateTime.Now.AddDays(-1));
                Assert.Equal(3, ItemService.GetUserItem(ItemType.RADAR, SubItemType.DELUXE).RemainUseTimes);
            });
        });
    }
}
