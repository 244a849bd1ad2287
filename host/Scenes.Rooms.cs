using UnityEngine;

/// <summary>
/// What every room scene holds (main room, kitchen, entrance, festival): the RoomManager of the
/// room with its HUD, the camera rig and the doors, the lights, the TV, the status bar, the spots
/// where creatures appear, the buttons to the collection and the exchange, and the GUIManager. Also the models ResManager loads, registered once.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// The camera rig's start and the four ChangeCam views, per room.
    /// </summary>
    static readonly Vector3[] CamPositions =
    {
        new Vector3(0f, 4.5f, -5.2f), new Vector3(2f, 4.5f, 0f), new Vector3(0f, 4.5f, 5.2f), new Vector3(-2f, 4.5f, 0f)
    };

    static void Room(RoomType room)
    {
        GUIManager();

        RoomManager rm = Wiring.Root<RoomManager>("RoomManager");
        rm.currentRoom = room;

        // The floor where creatures walk, and the hidden spots (tag ObscurePoint) where resting
        // ones sit.
        GameObject area = new GameObject("SpawnableArea");
        area.transform.position = new Vector3(0f, 3.5f, 0f);
        SpawnableArea spawnable = area.AddComponent<SpawnableArea>();
        spawnable.spawnBounds = new Vector3(4f, 0f, 4f);
        rm.spawnAreas.Add(spawnable);
        for (int i = 0; i < 3; i++)
        {
            GameObject spot = new GameObject("ObscurePoint" + i);
            spot.tag = "ObscurePoint";
            spot.transform.position = new Vector3(-1.5f + 1.5f * i, 3.6f, 1.5f);
        }

        rm.camPositions = new Transform[CamPositions.Length];
        for (int i = 0; i < CamPositions.Length; i++)
        {
            rm.camPositions[i] = Wiring.Child(rm.gameObject, "CamPos" + i, true).transform;
            rm.camPositions[i].position = CamPositions[i];
        }

        Points(rm);
        rm.naviCharacter.AddComponent<Animator>();
        foreach (GameObject radar in new[] { rm.radarObject1, rm.radarObject2, rm.radarObject3 }) radar.AddComponent<RadarController>();
        // The navigator of the ending, a tap away once the player has caught them all.
        rm.endingNavi.AddComponent<Collider>();
        rm.endingNavi.AddComponent<EndingNavi>();
        // The −10 s button, and the rare-ad popup that takes its place from the tenth ad on.
        foreach (GameObject minus in new[] { rm.btnMinus10s, rm.adTsuPopup })
        {
            minus.AddComponent<UIButton>().onClick.Add(new EventDelegate(rm, "Minus10s"));
        }
        Wiring.Add<UIFirstTimesTutorial>(rm.firstTimesTipMessage);

        MoveCamera cam = CameraRig();
        cam.transform.position = CamPositions[0];
        // The door shortcuts, each a button that moves to its room.
        foreach (GameObject door in new[] { cam.moveRoomEntrance, cam.moveRoomKitchen, cam.moveRoomMain })
        {
            door.AddComponent<UIButton>().onClick.Add(new EventDelegate(rm, door.name.Substring(0, 1).ToUpper() + door.name.Substring(1)));
        }

        LightController light = Wiring.Root<LightController>("LightController");
        light.lightSwitch = rm.btnLightSwitch;
        LightOnOff onOff = rm.btnLightSwitch.AddComponent<LightOnOff>();
        onOff.light = light;
        Wiring.Fill(onOff);

        TVController tv = Wiring.Root<TVController>("TV");
        tv.button.worldCamera = cam.worldCamera;
        tv.button.guiCamera = cam.guiCamera;
        tv.button.gameObject.AddComponent<UISprite>();
        // The screen shows its default picture until the button beside it changes the channel.
        tv.defaultTexture = new Texture2D(1, 1);
        rm.tvRenderer.material.mainTexture = tv.defaultTexture;
        tv.button.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(rm, "TapTV"));

        // The scene buttons to the collection and the exchange.
        foreach (Scene to in new[] { Scene.Collection, Scene.Exchange })
        {
            new GameObject("To" + to).AddComponent<LoadLevelOnClick>().scene = to;
        }

        UserInfoUI ui = Wiring.Root<UserInfoUI>("UserInfoUI");
        ui.lvUpButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(ui, "LevelUp"));
        new GameObject("PointTarget").AddComponent<PointTarget>();
    }

    /// <summary>
    /// The models by resource id: blank art with the scripts the game gets from them. Every id
    /// shares one model of each kind.
    /// </summary>
    static void Prefabs()
    {
        GameObject character = EnginePlayer.CreatePrefab("Tsukumon");
        character.tag = "Tsukumon";
        character.AddComponent<CharacterController>();
        character.AddComponent<Animator>();
        TsukumonController controller = character.AddComponent<TsukumonController>();
        controller.mainRenderer = Model(character);
        character.AddComponent<TsukumonMovement>();

        GameObject original = EnginePlayer.CreatePrefab("TsukumonORG");
        original.tag = "Tsukumon";
        original.AddComponent<Animator>();
        original.AddComponent<TsukumonAnim>();
        Model(original);

        GameObject souvenir = EnginePlayer.CreatePrefab("Souvenir");
        souvenir.AddComponent<SouvenirController>();
        Model(souvenir);

        for (int id = 1; id <= 40; id++)
        {
            EnginePlayer.RegisterResource("Tsukumon/" + GameUtil.FormatId(id), character);
            EnginePlayer.RegisterResource("TsukumonORG/" + GameUtil.FormatId(id), original);
            EnginePlayer.RegisterResource("Souvenir/" + GameUtil.FormatId(id), souvenir);
        }
    }

    /// <summary>
    /// A blank mesh, and the "lockon" mark over it where the aim and the "new" tag point.
    /// </summary>
    static Renderer Model(GameObject prefab)
    {
        GameObject body = EnginePlayer.CreatePrefab("body", prefab);
        EnginePlayer.CreatePrefab(MoveCamera.LOCK_MARK, prefab).transform.localPosition = new Vector3(0f, 1f, 0f);
        return body.AddComponent<Renderer>();
    }

    /// <summary>The point sprites fly up on the UI over the point camera.</summary>
    static void Points(RoomManager rm)
    {
        rm.pointCamera.SetActive(true);
        rm.pointPrefab = EnginePlayer.CreatePrefab("Point");
        rm.pointPrefab.tag = "Point";
        rm.pointPrefab.AddComponent<Collider>();
        Point point = rm.pointPrefab.AddComponent<Point>();
        point.uiTexture = rm.pointPrefab.AddComponent<UITexture>();
        point.renderTextures = new RenderTexture[] { new RenderTexture() };
    }

    /// <summary>The camera rig; the creatures find the world camera as its child "Camera".</summary>
    static MoveCamera CameraRig()
    {
        MoveCamera cam = new GameObject("MoveCamera").AddComponent<MoveCamera>();
        cam.worldCamera = (Camera)Wiring.Child(cam.gameObject, "Camera", typeof(Camera));
        // The doors stand still in the room, apart from the rig: the kitchen's ahead of the start,
        // the entrance's and (in the kitchen) the main room's behind it.
        cam.doorKitchen = new GameObject("doorKitchen").transform;
        cam.doorEntrance = new GameObject("doorEntrance").transform;
        cam.doorRoomMain = new GameObject("doorRoomMain").transform;
        Wiring.Fill(cam);
        cam.target = null;
        cam.newTarget = null;
        cam.gameObject.AddComponent<Rigidbody>();
        cam.pointArea.width = 800;
        cam.pointArea.height = 400;
        foreach (GameObject mark in new[] { cam.holdMark, cam.aimingMark, cam.newMark })
        {
            mark.AddComponent<UIWidget>();
        }
        foreach (GameObject door in new[] { cam.moveRoomEntrance, cam.moveRoomKitchen, cam.moveRoomMain })
        {
            door.AddComponent<UIPanel>();
        }
        cam.doorKitchen.position = new Vector3(0f, 4.5f, 6f);
        cam.doorEntrance.position = new Vector3(0f, 4.5f, -9f);
        cam.doorRoomMain.position = new Vector3(0f, 4.5f, -9f);
        return cam;
    }
}
