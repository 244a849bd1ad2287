using UnityEngine;

/// <summary>
/// What each scene holds: its root objects with the scripts the code shows, named and tagged as
/// the code looks them up; art is left out. Each scene's builder lives in its own file
/// (host/Scenes.*.cs); a scene whose builder is not written loads empty.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        Prefabs();
        EnginePlayer.RegisterScene(Scene.Loading.ToString(), Loading);
        EnginePlayer.RegisterScene(Scene.Top.ToString(), () => Top());
        EnginePlayer.RegisterScene(Scene.RoomMain.ToString(), () => RoomMain());
        EnginePlayer.RegisterScene(Scene.RoomEntrance.ToString(), () => RoomEntrance());
        EnginePlayer.RegisterScene(Scene.RoomKitchen.ToString(), () => RoomKitchen());
        EnginePlayer.RegisterScene(Scene.Collection.ToString(), () => Collection());
        EnginePlayer.RegisterScene(Scene.Exchange.ToString(), () => Exchange());
        EnginePlayer.RegisterScene(Scene.Tutorial.ToString(), () => Tutorial());
        EnginePlayer.RegisterScene(Scene.RoomFestival.ToString(), () => RoomFestival());
        EnginePlayer.RegisterScene(Scene.Ending.ToString(), () => Ending());
        EnginePlayer.RegisterScene(Scene.Ending1.ToString(), () => Ending1());
        EnginePlayer.RegisterScene(Scene.Ending2.ToString(), () => Ending2());
        EnginePlayer.RegisterScene(Scene.FinalEnding.ToString(), () => FinalEnding());
        EnginePlayer.RegisterScene(Scene.EndingRM.ToString(), () => EndingRM());
        EnginePlayer.RegisterScene(Scene.EndingRK.ToString(), () => EndingRK());
        EnginePlayer.RegisterScene(Scene.EndingRE.ToString(), () => EndingRE());
        EnginePlayer.RegisterScene(Scene.SouvenirEnding.ToString(), () => SouvenirEnding());
    }

    static void Loading()
    {
        new GameObject("GameStart").AddComponent<GameStart>();
        LoadingObjects();
    }

    // Each written in its own file.
    static partial void LoadingObjects();
    static partial void Top();
    static partial void RoomMain();
    static partial void RoomEntrance();
    static partial void RoomKitchen();
    static partial void Collection();
    static partial void Exchange();
    static partial void Tutorial();
    static partial void RoomFestival();
    static partial void Ending();
    static partial void Ending1();
    static partial void Ending2();
    static partial void FinalEnding();
    static partial void EndingRM();
    static partial void EndingRK();
    static partial void EndingRE();
    static partial void SouvenirEnding();

    /// <summary>The "GUIManager" object with its UIManager and a dialog for each DialogName (host/Scenes.GUIManager.cs).</summary>
    static partial void GUIManager();
}
