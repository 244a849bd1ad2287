using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Beside GameStart: CheckStartup, which stays, with the objects it is wired with as its children
    /// (so they stay with it): loading, timeManager (the TimeManager, inactive until StartLoadGame),
    /// the content sync on "ContentSyncManagerv2" (the device answers downloads to that name) and the
    /// SyncDataManager; and the ServerPushManager, which stays on its own and takes its name in Start.
    /// </summary>
    static partial void LoadingObjects()
    {
        GameObject check = new GameObject("CheckStartup");
        CheckStartup startup = check.AddComponent<CheckStartup>();
        startup.timeManager = Wiring.Child(check, "timeManager", false);
        Wiring.Add<TimeManager>(startup.timeManager);
        startup.syncResource = (ContentSyncManagerV2)Wiring.Child(check, "ContentSyncManagerv2", typeof(ContentSyncManagerV2));
        startup.syncManager = (SyncDataManager)Wiring.Child(check, "SyncDataManager", typeof(SyncDataManager));
        Wiring.Fill(startup);
        new GameObject("PushManager").AddComponent<ServerPushManager>();
    }
}
