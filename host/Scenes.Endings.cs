using UnityEngine;

/// <summary>
/// The ending scenes: each holds its controller (its characters and props blank placeholders) and
/// the dialogs. Scene.Ending also holds a RoomManager with no room (the navigator's taps show its
/// hunted effect) and the reward choice; the tour scenes hold the EndingCamera and a marker for
/// each creature of their room.
/// </summary>
public static partial class Scenes
{
    static partial void Ending()
    {
        GUIManager();
        Wiring.Root<RoomManager>("RoomManager");
        EndingController ec = Wiring.Root<EndingController>("EndingController");
        // The navigator as the last creature takes the taps.
        ec.character40.gameObject.AddComponent<Collider>();
        ec.character40.gameObject.AddComponent<NaviEnding>();
        UISelectEnding select = ec.selectEnding.AddComponent<UISelectEnding>();
        foreach (string choice in new[] { "Ending1", "Ending2", "Ending3" })
        {
            Click(((UIButton)Wiring.Child(ec.selectEnding, choice, typeof(UIButton))), select, choice);
        }
    }

    static partial void FinalEnding()
    {
        GUIManager();
        Wiring.Root<FinalEndingController>("FinalEndingController");
    }

    static partial void Ending1()
    {
        GUIManager();
        Wiring.Root<Ending1Controller>("Ending1Controller");
    }

    static partial void Ending2()
    {
        GUIManager();
        Ending2Controller ec = Wiring.Root<Ending2Controller>("Ending2Controller");
        // The army is part of the group that falls in, and fades in once it is shown.
        ec.tsukumon001Army.transform.SetParent(ec.groupCha001.transform, false);
        ec.tsukumon001Army.SetActive(true);
    }

    static partial void SouvenirEnding()
    {
        GUIManager();
        Wiring.Root<SouvenirEnding>("SouvenirEnding");
    }

    static partial void EndingRM() { EndingRoom(RoomType.ROOM_MAIN); }

    static partial void EndingRK() { EndingRoom(RoomType.ROOM_KITCHEN); }

    static partial void EndingRE() { EndingRoom(RoomType.ROOM_ENTRANCE); }

    /// <summary>
    /// A room of the tour: a spot named by the id of each of its creatures but the navigator (40),
    /// with the camera's place "EndingCamPos" (tagged so) in front of it, and the camera.
    /// </summary>
    static void EndingRoom(RoomType room)
    {
        GUIManager();
        foreach (Tsukumon t in CRUDFactory.GetCRUDByModel<Tsukumon>().GetAll().FindAll(t => t.Room == room && t.Id < 40))
        {
            GameObject spot = new GameObject(t.Id.ToString());
            spot.transform.position = new Vector3(t.Id % 5 - 2f, 3.5f, 1.5f);
            GameObject camPos = Wiring.Child(spot, "EndingCamPos", true);
            camPos.tag = "EndingCamPos";
            camPos.transform.localPosition = new Vector3(0f, 1f, -2f);
        }
        GameObject cam = new GameObject("EndingCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<SmoothLookAt>();
        cam.AddComponent<EndingCamera>();
    }
}
