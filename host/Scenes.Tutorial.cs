using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The opening: TutorialController with its parts as blank placeholders, but for those its flow
    /// drives: the opening lines, the camera rig the hold moves (and the animated camera whose end
    /// it takes over), the two creatures, the tips, the skip button and the status bar; the
    /// RoomManager (of no room) and PointTarget for the points, and the dialogs.
    /// </summary>
    static partial void Tutorial()
    {
        GUIManager();
        RoomManager rm = Wiring.Root<RoomManager>("RoomManager");
        Points(rm);
        new GameObject("PointTarget").AddComponent<PointTarget>();

        TutorialController tc = new GameObject("TutorialController").AddComponent<TutorialController>();
        GameObject root = tc.gameObject;
        MoveCamera cam = CameraRig();
        cam.transform.position = new Vector3(0f, 0.6f, -2f);
        tc.moveCamera = cam.gameObject;
        tc.animCamera = Wiring.Child(root, "animCamera", false);
        tc.camAnim = tc.animCamera.AddComponent<Animator>();
        Transform end = Wiring.Child(tc.animCamera, "Camera", true).transform;
        end.position = new Vector3(2.7f, 0.6f, 1.45f);
        end.rotation = Quaternion.Euler(0f, 100f, 0f);

        // The first by the hearth, before the camera; the second on a cushion.
        tc.tsukumon1 = TutorialCreature(root, "tsukumon1", new Vector3(0.3f, 0.4f, 0.5f), true);
        tc.tsukumon2 = TutorialCreature(root, "tsukumon2", new Vector3(4.5f, 0.3f, 1.2f), false);

        tc.tutorialStartPopup = Wiring.Child(root, "tutorialStartPopup", false);
        UITutorialStart start = tc.tutorialStartPopup.AddComponent<UITutorialStart>();
        start.lblMessage = (UILabel)Wiring.Child(tc.tutorialStartPopup, "lblMessage", typeof(UILabel));
        start.effect = start.lblMessage.gameObject.AddComponent<TypewriterEffect>();
        Wiring.Fill(start);

        tc.uiTutTipPopup = Wiring.Add<UITutorialTip>(Wiring.Child(root, "uiTutTipPopup", false)).gameObject;
        tc.userInfoUI = Wiring.Add<UserInfoUI>(Wiring.Child(root, "userInfoUI", false)).gameObject;
        tc.buttonSkip = Wiring.Child(root, "buttonSkip", false);
        tc.buttonSkip.AddComponent<UIButton>().onClick.Add(new EventDelegate(tc, "SkipTutorial"));
        tc.tutorialCoverBlack = Wiring.Child(root, "tutorialCoverBlack", true);
        Wiring.Fill(tc);
    }

    /// <summary>A creature of the tutorial: the first is caught after the hold, the second found.</summary>
    static GameObject TutorialCreature(GameObject root, string name, Vector3 at, bool first)
    {
        GameObject go = Wiring.Child(root, name, false);
        go.transform.position = at;
        go.AddComponent<Animator>();
        // The first takes taps once the player has come close and spoken.
        go.AddComponent<Collider>().enabled = !first;
        Wiring.Child(go, MoveCamera.LOCK_MARK, true);
        TutorialTsukumon creature = go.AddComponent<TutorialTsukumon>();
        creature.tutorialHoldMove = first;
        creature.tutorialFindTsukumon = !first;
        return go;
    }
}
