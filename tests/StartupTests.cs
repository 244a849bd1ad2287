/*
 * Covers the first launch with and without the test GameServer. With a server the game checks
 * startup, gets a user id and then a session, seeds its local rows and registers a push token; a
 * restart against a server that already knows the stored user skips the user-id call and opens a
 * new session under the same id. Without a server the game still loads, unregistered, with the
 * Android id as its user id, and registers once a server answers on a later start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The first start: check-startup, registration, session, seed rows, push token.</summary>
public class StartupTests
{
    /// <summary>
    /// Paths come in the order the current run's server received them.
    /// </summary>
    internal static string[] Paths()
    {
        return Play.Server.Requests.Select(r => r.Path).ToArray();
    }

    [Fact]
    public void FirstStartRegistersAndASecondStartReusesTheUserWithANewSession()
    {
        Sandbox.Run(() =>
        {
            GameServer server = Play.StartServer();
            Play.Launch();
            // Waiting for a token as well as Loaded covers push registration reaching the server.
            Play.Until(() => Play.Loaded() && server.Tokens.Count > 0);

            GameServer.User user = Assert.Single(server.Users.Values);
            Assert.Equal(user.UserId, UserDataManager.instance.GetUserID());
            Assert.Equal(UserDataManager.instance.GetAndroidId(), user.DeviceId);
            Assert.True(GameConfig.IsRegistered());
            Assert.Equal(user.UserId, server.Sessions[APIHelper.currentSession]);
            Assert.StartsWith("push-", server.Tokens[APIHelper.currentSession]);
            // Only system and user calls are kept, and the first three must be the startup check,
            // the user id and the session, in that order.
            Assert.Equal(new[] { "/api/system/checkstartup", "/api/user/getuserid", "/api/system/getsession" }, Paths().Where(p => p.StartsWith("/api/system/") || p.StartsWith("/api/user/")).Take(3));

            UserInfo info = UserInfoService.GetUserInfo();
            Assert.Equal(user.UserId, info.UserID);
            Assert.Equal(1, info.Level);
            Assert.Equal(3, info.AlbumPage);
            Assert.True(TsukumonService.GetUserTsukumon(1).ShowInCollection);
            // One counter row is seeded per room type; sorting makes the check independent of
            // insert order.
            Assert.Equal(new[] { RoomType.ROOM_MAIN, RoomType.FESTIVAL }, CRUDFactory.GetCRUDByModel<RoomCounter>().GetAll().Select(c => c.Room).OrderBy(r => r));

            // Both values come from the server's startup data; the restart below sets
            // review_move_room to 9 to show it is read again on each start.
            Assert.Equal(5, GameConfig.Instance.reviewMoveRoom);
            Assert.Equal(1800, GameConfig.Instance.feverTimeInterval);
            Assert.True(SDKsOnOffManager.instance.isLobiActive);
            Assert.Empty(EnginePlayer.Exceptions);

            Sandbox.Restart(() =>
            {
                GameServer again = Play.ServerKnowingTheStoredUser();
                string userId = again.Users.Keys.Single();
                again.Data["check_startup"]["review_move_room"] = 9;
                Play.Launch();
                Play.Until(Play.Loaded);

                Assert.DoesNotContain("/api/user/getuserid", Paths());
                GameServer.Request session = Assert.Single(again.Requests, r => r.Path == "/api/system/getsession");
                // The session request carries the stored user id, which is how the server ties the
                // new session to the known user.
                Assert.Contains("\"user_id\":\"" + userId + "\"", session.Body);
                Assert.Equal(userId, again.Sessions[APIHelper.currentSession]);
                Assert.Equal(userId, UserInfoService.GetUserInfo().UserID);
                Assert.Equal(9, GameConfig.Instance.reviewMoveRoom);
                Assert.Empty(EnginePlayer.Exceptions);
            });
        });
    }

    [Fact]
    public void WithNoServerTheGameLoadsUnregisteredUnderTheAndroidIdAndRegistersLater()
    {
        Sandbox.Run(() =>
        {
            Play.Launch();
            Play.Until(Play.Loaded);

            // An empty session string is how the game records that no session was obtained.
            Assert.Equal(string.Empty, APIHelper.currentSession);
            Assert.False(GameConfig.IsRegistered());
            string androidId = UserDataManager.instance.GetAndroidId();
            Assert.Equal(androidId, UserDataManager.instance.GetUserID());
            Assert.Equal(androidId, UserInfoService.GetUserInfo().UserID);
            Assert.Empty(EnginePlayer.Exceptions);

            Sandbox.Restart(() =>
            {
                GameServer server = Play.StartServer();
                Play.Launch();
                Play.Until(() => Play.Loaded() && APIHelper.currentSession != string.Empty);

                GameServer.User user = Assert.Single(server.Users.Values);
                Assert.Equal(UserDataManager.instance.GetAndroidId(), user.DeviceId);
                // The server-assigned id differs from the device id, and the local user info is
                // moved over to it.
                Assert.NotEqual(user.DeviceId, user.UserId);
                Assert.Equal(user.UserId, UserInfoService.GetUserInfo().UserID);
                Assert.True(GameConfig.IsRegistered());
            });
        });
    }
}
