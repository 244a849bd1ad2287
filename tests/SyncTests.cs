/*
 * Exercises the three syncs the game runs from check-startup against the test GameServer. Master
 * data is fetched in pages keyed by segment_key and stored with its row count as the data version;
 * player changes go up through sync_app_data no more than once a day, while gifts come down
 * through sync_server_data; content files are listed through sync_resource and downloaded under
 * the persistent data path. Each fact runs a first launch, then a Sandbox.Restart with a server
 * that knows the stored user, so what the first run kept decides what the second asks for.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>Data sync: master data, player data and content, started by CheckStartup.</summary>
public class SyncTests
{
    private static int Count(GameServer server, string path)
    {
        return server.Requests.Count(r => r.Path == path);
    }

    [Fact]
    public void MasterDataIsStoredPageByPageAndTheNextStartAsksFromTheKeptVersion()
    {
        Sandbox.Run(() =>
        {
            GameServer server = Play.StartServer();
            // Rows are counted before the entry is removed below.
            int rows = server.Data["master_data"].AsArray().Count;
            // The first request fails once: it is asked again, and the game is let in only after.
            JsonNode master = server.Data["master_data"];
            server.Data.Remove("master_data");
            Play.Launch();
            Play.Until(() => Count(server, "/api/data/sync_master_data") > 0);
            // Removing the entry makes the first request fail; it is put back only once that
            // request has been seen.
            server.Data["master_data"] = master;
            Play.Until(Play.Loaded);
            // The data version equals the number of master rows stored.
            Assert.Equal(rows, StorageManager.GetDataVersion());

            // The failed request and its retry both ask from 0, and the next page from 50, where
            // the first page ended; no further request follows.
            Assert.Equal(new[] { "{\"segment_key\":0}", "{\"segment_key\":0}", "{\"segment_key\":50}" },
                server.Requests.Where(r => r.Path == "/api/data/sync_master_data").Select(r => r.Body));
            Func<string, int> rowsOf = type => server.Data["master_data"].AsArray().Count(r => (string)r["type"] == type);
            Assert.Equal(rowsOf("Tsukumon"), CRUDFactory.GetCRUDByModel<Tsukumon>().Count());
            Assert.Equal(rowsOf("PlayerLevel"), CRUDFactory.GetCRUDByModel<PlayerLevel>().Count());
            Assert.Equal(rowsOf("Item"), CRUDFactory.GetCRUDByModel<Item>().Count());
            Assert.Equal(rowsOf("BannerItem"), CRUDFactory.GetCRUDByModel<BannerItem>().Count());
            Assert.Equal(rowsOf("PointPackage"), CRUDFactory.GetCRUDByModel<PointPackage>().Count());
            Assert.Equal("かがみ", CRUDFactory.GetCRUDByModel<Tsukumon>().FindById(40).Name);
            Assert.Empty(EnginePlayer.Exceptions);

            Sandbox.Restart(() =>
            {
                GameServer again = Play.ServerKnowingTheStoredUser();
                // Appending a DELETE for item 6 makes the server's row count one more than the
                // stored version.
                again.Data["master_data"].AsArray().Add(JsonNode.Parse("{\"type\":\"Item\",\"action\":\"DELETE\",\"id\":6}"));
                int total = again.Data["master_data"].AsArray().Count;
                int items = CRUDFactory.GetCRUDByModel<Item>().Count();
                Play.Launch();
                Play.Until(() => Play.Loaded() && StorageManager.GetDataVersion() == total);

                GameServer.Request fetch = Assert.Single(again.Requests, r => r.Path == "/api/data/sync_master_data");
                // With N rows kept from the first run, total is N plus 1 and the single request
                // asks from N, the kept version.
                Assert.Equal("{\"segment_key\":" + (total - 1) + "}", fetch.Body);
                Assert.Null(CRUDFactory.GetCRUDByModel<Item>().FindById(6));
                Assert.Equal(items - 1, CRUDFactory.GetCRUDByModel<Item>().Count());
                Assert.Empty(EnginePlayer.Exceptions);
            });
        });
    }

    [Fact]
    public void PlayerChangesAreUploadedOnceADayAndAGiftChangesUserInfo()
    {
        Sandbox.Run(() =>
        {
            GameServer server = Play.StartServer();
            Play.Launch();
            Play.Until(() => Play.Loaded() && server.AppData.Count > 0);

            // A single upload under the user's id carries the UserInfo change, after which the
            // local change log is empty.
            string upload = Assert.Single(server.AppData[UserDataManager.instance.GetUserID()]);
            Assert.Contains("\"UserInfo\"", upload);
            Assert.Empty(CRUDFactory.GetCRUDByModel<UserDataChange>().GetAll());

            server.Data["gifts"] = JsonNode.Parse("[{\"version\":3,\"type\":\"USER_INFO\",\"action\":\"UPDATE\",\"data\":{\"field\":\"POINT\",\"param\":500}}]");
            EnginePlayer.Pause(true);
            // A pause and resume makes the game ask the server again; the gift sets Point to 500
            // and its version is kept as the string 3.
            EnginePlayer.Pause(false);
            Play.Until(() => UserInfoService.GetUserInfo().Point == 500);
            Assert.Equal("3", UserInfoService.GetCurrentVersionGift());
            Assert.Empty(EnginePlayer.Exceptions);

            // The same day: the new change waits.
            Sandbox.Restart(() =>
            {
                GameServer again = Play.ServerKnowingTheStoredUser();
                CRUDFactory.GetCRUDByModel<UserTsukumon>().Insert(new UserTsukumon(2));
                Play.Launch();
                Play.Until(() => Play.Loaded() && Count(again, "/api/data/sync_server_data") > 0);

                // On the same day no upload is made, the new change stays in the log, and the kept
                // gift version goes out with the server-data request.
                Assert.Equal(0, Count(again, "/api/data/sync_app_data"));
                Assert.Contains(CRUDFactory.GetCRUDByModel<UserDataChange>().GetAll(), c => c.ModelType == "UserTsukumon");
                Assert.Contains("\"version\":\"3\"", again.Requests.Last(r => r.Path == "/api/data/sync_server_data").Body);
            });

            // The next day: it goes up; a change made while the upload is on its way waits.
            Sandbox.Restart(() =>
            {
                GameServer again = Play.ServerKnowingTheStoredUser();
                // Setting the last login to the previous day of the year makes this start count as
                // a new day.
                GameConfig.SetLastTimeLogin(DateTime.Now.DayOfYear - 1);
                Play.Launch();
                Play.Until(() => again.AppData.Count > 0);
                // This change is made while the upload is already under way.
                CRUDFactory.GetCRUDByModel<UserTsukumon>().Insert(new UserTsukumon(3));
                Play.Until(Play.Loaded);
                EnginePlayer.Frames(40);

                Assert.Contains("\"UserTsukumon\"", Assert.Single(again.AppData.Values.Single()));
                // Only the change made during the upload remains in the log; the one already sent
                // was cleared.
                Assert.Equal("3", Assert.Single(CRUDFactory.GetCRUDByModel<UserDataChange>().GetAll()).ModelId);
                Assert.Equal(500, UserInfoService.GetUserInfo().Point);
            });
        });
    }

    [Fact]
    public void ContentFilesAreDownloadedPageByPageAndNotAgainAfterARestart()
    {
        Sandbox.Run(() =>
        {
            GameServer server = Play.StartServer();
            // With one row per page, two resources take two sync_resource requests.
            server.PageSize = 1;
            Play.Launch();
            Play.Until(() => StorageHelper.GetLastPublishId() == 2);

            Assert.Equal(2, Count(server, "/api/data/sync_resource"));
            foreach (long id in new long[] { 1, 2 })
            {
                Assert.True(CRUDFactory.GetCRUDByType<ResourceCrud>().FindById(id.ToString()).isDownloaded);
                string path = Resource.GetLocalLinkOfResource(id);
                Assert.StartsWith(Application.persistentDataPath, path);
                // Each downloaded file matches its source banner byte for byte.
                Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "resource", "banner" + id + ".png")), File.ReadAllBytes(path));
            }
            Assert.Empty(EnginePlayer.Exceptions);

            Sandbox.Restart(() =>
            {
                GameServer again = Play.ServerKnowingTheStoredUser();
                Play.Launch();
                Play.Until(() => Play.Loaded() && Count(again, "/api/data/sync_resource") > 0);
                EnginePlayer.Frames(40);

                // After the restart no file is fetched again and the publish id stays at 2.
                Assert.DoesNotContain(again.Requests, r => r.Path.StartsWith("/resource/"));
                Assert.Equal(2, StorageHelper.GetLastPublishId());
                Assert.Empty(EnginePlayer.Exceptions);
            });
        });
    }

    [Fact]
    public void AFailedDownloadKeepsTheOthersAndIsFetchedAgainOnTheNextStart()
    {
        Sandbox.Run(() =>
        {
            GameServer server = Play.StartServer();
            server.Data["resources"].AsArray().Add(JsonNode.Parse("{\"id\":3,\"action\":\"INSERT\",\"type\":\"IMAGE\"}"));
            Play.Launch();
            // A page the game cannot apply (a row without its file) is asked for again.
            Play.Until(() => EnginePlayer.Log.Any(l => l.Contains("No resource link id=3")));
            // Once the missing link is logged, the row is given a file name with no file behind
            // it, so its download fails.
            server.Data["resources"][2]["file"] = "missing.png";
            ResourceCrud crud = CRUDFactory.GetCRUDByType<ResourceCrud>();
            Play.Until(() => crud.FindById("1") != null && crud.FindById("1").isDownloaded && crud.FindById("2").isDownloaded);

            Assert.False(crud.FindById("3").isDownloaded);
            // One failed download keeps the publish id at 0 while the other two are kept as
            // downloaded.
            Assert.Equal(0, StorageHelper.GetLastPublishId());
            Assert.Empty(EnginePlayer.Exceptions);

            Sandbox.Restart(() =>
            {
                GameServer again = Play.ServerKnowingTheStoredUser();
                again.Data["resources"].AsArray().Add(JsonNode.Parse("{\"id\":3,\"action\":\"INSERT\",\"type\":\"IMAGE\",\"file\":\"banner2.png\"}"));
                Play.Launch();
                Play.Until(() => StorageHelper.GetLastPublishId() == 3);

                // On the next start only the file for id 3 is fetched; ids 1 and 2 are not
                // downloaded again.
                Assert.Equal(new[] { "/resource/banner2.png" }, again.Requests.Where(r => r.Path.StartsWith("/resource/")).Select(r => r.Path));
                Assert.True(File.Exists(Resource.GetLocalLinkOfResource(3)));
                Assert.Empty(EnginePlayer.Exceptions);
            });
        });
    }
}
