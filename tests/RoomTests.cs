using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Rooms: TimeManager's counters spawn creatures, six taps catch one, its points are collected; souvenirs.</summary>
public class RoomTests
{
    /// <summary>A first start (without fever, which would cover the room), the player waiting on the top page.</summary>
    static void FirstStart()
    {
        // Fever is turned off in the server's startup data before launch, so the first start
        // already receives it.
        Play.StartServer().Data["check_startup"]["fevertime_interval"] = 0;
        Play.Launch();
        Play.Until(() => TimeManager.Instance != null && Navigator.CurrentScene == Scene.Top);
    }

    static void GoTo(Scene room)
    {
        Navigator.LoadScene(room);
        // Waits only for a room manager, not for the scene name; callers run further frames as
        // needed.
        Play.Until(() => RoomManager.Instance != null);
    }

    static TsukumonController[] Creatures()
    {
        return Object.FindObjectsOfType<TsukumonController>();
    }

    static RoomCounter MainCounter()
    {
        return TimeManager.Instance.GetCounter(RoomType.ROOM_MAIN);
    }

    /// <summary>Six taps, a frame apart, as the engine sends them to the tapped collider.</summary>
    static void Catch(TsukumonController creature)
    {
        // Six taps catch a creature; each frame lets one tap be handled.
        for (int i = 0; i < 6; i++)
        {
            creature.gameObject.SendMessage("OnMouseDown");
            EnginePlayer.Frame();
        }
    }

    static int HuntedTimes(int id)
    {
        return TsukumonService.GetUserTsukumon(id).HuntedTimes;
    }

    [Fact]
    public void TheCounterRunsDownACreatureAppearsSixTapsCatchItAndItsPointsAreCollected()
    {
        Sandbox.Run(() =>
        {
            FirstStart();
            GoTo(Scene.RoomMain);
            RoomCounter counter = MainCounter();
            Assert.Empty(Creatures());
            // A first start allows one creature in the main room.
            Assert.Equal(1, counter.MaxTsuSpawnNum);
            EnginePlayer.Seconds(15f);
            Assert.Equal(((int)counter.CurrentTsuTime).ToString(), RoomManager.Instance.lblRemainSpawnTime.text);
            // The bar shows the remaining time out of a minute, for example 45 s as 0.75.
            Assert.Equal(counter.CurrentTsuTime / 60f, RoomManager.Instance.countBar.value, 3);

            Play.Until(() => Creatures().Length == 1, 2000);
            Assert.Equal(1, counter.CurrentTsuNum);
            Assert.Equal("1/1", RoomManager.Instance.lblNum.text);
            TsukumonController creature = Creatures()[0];
            Tsukumon data = TsukumonService.GetTsukumon(creature.Id);
            int hunted = HuntedTimes(data.Id);
            int points = UserInfoService.GetUserInfo().Point;

            Catch(creature);
            Assert.True(creature == null);
            Assert.Equal(hunted + 1, HuntedTimes(data.Id));
            Assert.Equal(0, counter.CurrentTsuNum);
            Assert.True(RoomManager.Instance.noTsukumon.activeSelf);

            Point[] sprites = Object.FindObjectsOfType<Point>();
            // A creature drops one sprite per 10 points: 50 points give 5 sprites.
            Assert.Equal(data.Point / 10, sprites.Length);
            foreach (Point sprite in sprites)
            {
                Play.Click(sprite.gameObject);
                // After a tap, 1.1 s lets the 10 points reach the stored user info and the label.
                EnginePlayer.Seconds(1.1f);
                points += 10;
                Assert.Equal(points, CRUDFactory.GetCRUDByModel<UserInfo>().FindById(1).Point);
                Assert.Equal(points + " pt", UserInfoUI.Instance.lblPt.text);
            }
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }

    [Fact]
    public void NewCreaturesComeFirstARoomHoldsWhatItsLevelAllowsAndTheCatchMeetingTheConditionUnlocksASouvenirThatSpawns()
    {
        Sandbox.Run(() =>
        {
            FirstStart();
            UserInfo info = UserInfoService.GetUserInfo();
            info.Level = 2;
            // Creature 2 listed as newly unlocked makes it the first to spawn, flagged new.
            info.LastUnlockedTsukumon = new List<int> { 2 };
            UserInfoService.SaveUserInfo(info);
            TimeManager.Instance.UpdateMaxSpawn();
            Assert.Equal(2, MainCounter().MaxTsuSpawnNum);
            UserTsukumon caught = TsukumonService.GetUserTsukumon(1);
            // One catch short of souvenir 1's condition, so the next catch of creature 1 unlocks
            // it.
            caught.HuntedTimes = SouvenirService.GetSouvenir(1).ConditionNum - 1;
            CRUDFactory.GetCRUDByModel<UserTsukumon>().Update(caught);
            // One second left gives a spawn within 100 frames.
            MainCounter().CurrentTsuTime = 1f;
            GoTo(Scene.RoomMain);

            Play.Until(() => Creatures().Length == 1, 100);
            TsukumonController first = Creatures()[0];
            Assert.Equal((2, true), (first.Id, first.isNew));
            Assert.True(RoomManager.Instance.newTsukumonNoti.activeSelf);
            Play.Until(() => Creatures().Length == 2, 2500);
            TsukumonController second = Creatures().Single(c => c != first);
            Assert.Equal(1, second.Id);
            Assert.Empty(Object.FindObjectsOfType<SouvenirController>());

            // The room is full: its counter holds at a full minute.
            EnginePlayer.Seconds(61f);
            Assert.Equal(2, Creatures().Length);
            // With two out at level 2, the counter stops at 60 s instead of running down.
            Assert.Equal((2, 60f), (MainCounter().CurrentTsuNum, MainCounter().CurrentTsuTime));

            Catch(first);
            // Catching the new creature removes it from the unlocked list and hides the notice;
            // creature 2 does not count toward souvenir 1.
            Assert.DoesNotContain(2, UserInfoService.GetUserInfo().LastUnlockedTsukumon);
            Assert.False(RoomManager.Instance.newTsukumonNoti.activeSelf);
            Assert.Equal(1, MainCounter().CurrentTsuNum);
            Assert.False(SouvenirService.IsSouvenirUnlocked(1));

            Catch(second);
            Assert.True(SouvenirService.IsSouvenirUnlocked(1));
            Assert.Contains(DialogName.UIConversation, UIManager.Instance.ShowingDialogList);
            // Half a second left brings the unlocked souvenir's spawn within 100 frames.
            MainCounter().CurrentTsuTime = 0.5f;
            Play.Until(() => Object.FindObjectsOfType<SouvenirController>().Length == 1, 100);

            // Leaving and coming back, the room holds again as many as are out.
            Navigator.LoadScene(Scene.Top);
            // Two frames on Top unload the room, so it is rebuilt from the counter on return.
            EnginePlayer.Frames(2);
            GoTo(Scene.RoomMain);
            EnginePlayer.Frame();
            Assert.Single(Creatures());
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }
}
