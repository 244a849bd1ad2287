/*
 * Checks the local database layer. Rows written through CRUDFactory survive a Sandbox.Restart;
 * user-model writes are logged as UserDataChange rows that UserTotalChange merges per model for
 * upload; master rows, the data version and stored key values written through StorageManager and
 * StorageHelper are read back. The database file is also opened with the sqlcipher command-line
 * tool to confirm it is readable only with the key.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class StorageTests
{
    /// <summary>Runs the sqlcipher CLI on the game's database file with the given SQL.</summary>
    private static string Sqlcipher(string sql)
    {
        // The path is quoted so a persistent data path with spaces stays a single argument.
        ProcessStartInfo info = new ProcessStartInfo("sqlcipher", "\"" + Path.Combine(Application.persistentDataPath, "database") + "\"")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
        };
        using (Process p = Process.Start(info))
        {
            p.StandardInput.Write(sql);
            // Closing standard input ends the script so the CLI can exit.
            p.StandardInput.Close();
            // Error output is appended so failure messages such as the encryption error can be
            // matched too.
            string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }

    [Fact]
    public void RowsWrittenThroughCrudFactoryAreReadBackAfterARestart()
    {
        Sandbox.Run(() =>
        {
            // An apostrophe and non-ASCII text check that values round-trip through storage
            // unchanged.
            CRUDFactory.GetCRUDByModel<Tsukumon>().Insert(new Tsukumon { Id = 7, Name = "からかさ", Desciption = "O'Neil の傘" });
            CRUDFactory.GetCRUDByModel<UserInfo>().Insert(new UserInfo { UserID = "u1", Level = 3, LastUnlockedTsukumon = new List<int> { 7 } });

            Sandbox.Restart(() =>
            {
                Tsukumon t = Assert.Single(CRUDFactory.GetCRUDByModel<Tsukumon>().GetAll());
                Assert.Equal("からかさ", t.Name);
                Assert.Equal("O'Neil の傘", t.Desciption);
                // The first UserInfo inserted is found under id 1.
                UserInfo u = CRUDFactory.GetCRUDByModel<UserInfo>().FindById(1);
                Assert.Equal(3, u.Level);
                Assert.Equal(new List<int> { 7 }, u.LastUnlockedTsukumon);
                // Only the UserInfo insert is logged as a change, not the Tsukumon one, and its
                // level reads back as a long, 3L.
                UserDataChange change = Assert.Single(CRUDFactory.GetCRUDByModel<UserDataChange>().GetAll());
                Assert.Equal("UserInfo", change.ModelType);
                Assert.Equal(3L, change.Data["level"]);
            });
            Assert.Contains("からかさ", Sqlcipher("PRAGMA key='YOUR_DATABASE_KEY';\nSELECT value FROM TSUKUMON;\n"));
            // The same query without the key fails with the encryption message, so the file is not
            // stored as plain SQLite.
            Assert.Contains("file is encrypted", Sqlcipher("SELECT value FROM TSUKUMON;\n"));
            Assert.DoesNotContain(EnginePlayer.Log, line => line.Contains("Exception"));
        });
    }

    [Fact]
    public void UserWritesAreLoggedAndMergedForUpload()
    {
        Sandbox.Run(() =>
        {
            CRUD<UserTsukumon> crud = CRUDFactory.GetCRUDByModel<UserTsukumon>();
            crud.Insert(new UserTsukumon(1));
            crud.Insert(new UserTsukumon(2));
            // Three changes are logged: insert 1, insert 2, delete 1.
            crud.Delete(1L);
            ((UserTsukumonCrud)crud).Insert(new UserTsukumon(3), false);

            List<UserDataChange> log = CRUDFactory.GetCRUDByModel<UserDataChange>().GetAll();
            // The insert of 3 passed false and so adds no change, leaving three entries.
            Assert.Equal(3, log.Count);
            Assert.Equal(DataTypeAction.DELETE, log[2].Action);
            Assert.Equal("1", log[2].ModelId);
            UserTotalChange total = new UserTotalChange();
            foreach (UserDataChange change in log)
            {
                total.AddChange(change);
            }
            // Merging folds the insert and delete of id 1 into one DELETE, so two entries are
            // uploaded: id 1 deleted and id 2 inserted.
            List<object> upload = (List<object>)total.ToDict()["UserTsukumon"];
            Assert.Equal(2, upload.Count);
            Assert.Contains(upload, c => (string)((Dictionary<string, object>)c)["model_id"] == "1" && (DataTypeAction)((Dictionary<string, object>)c)["action"] == DataTypeAction.DELETE);
            Assert.Null(crud.FindById(1));
            // The table holds ids 2 and 3; the unlogged insert is still stored.
            Assert.Equal(2, crud.GetAll().Count);
        });
    }

    [Fact]
    public void MasterRowsAndKeyValuesAreStored()
    {
        Sandbox.Run(() =>
        {
            StorageManager.DoAction<Magic>(ActionTypeEnum.UPDATE, new Dictionary<string, object> { { "id", 3L }, { "tsukumon_size_factor", 1.5 } });
            StorageManager.DoAction<Magic>(ActionTypeEnum.UPDATE, new Dictionary<string, object> { { "id", 4L } });
            // Id 4 is written then deleted, so only id 3 should remain after the restart.
            StorageManager.DoAction<Magic>(ActionTypeEnum.DELETE, new Dictionary<string, object> { { "id", 4L } });
            StorageManager.SetDataVersion(12);
            StorageHelper.StoreLastVendorId("O'Neil");

            Sandbox.Restart(() =>
            {
                Magic magic = Assert.Single(CRUDFactory.GetCRUDByModel<Magic>().GetAll());
                // The factor stored as the double 1.5 reads back as the float 1.5.
                Assert.Equal(1.5f, magic.TskumonSizeFactor);
                Assert.Equal(12, StorageManager.GetDataVersion());
                Assert.Equal("O'Neil", StorageHelper.GetLastVendorId());
                // Master writes create no user change rows.
                Assert.Empty(CRUDFactory.GetCRUDByModel<UserDataChange>().GetAll());
            });
        });
    }
}
