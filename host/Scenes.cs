using UnityEngine;

/// <summary>
/// What each scene holds: its root objects with the scripts the code shows, named and tagged as
/// the code looks them up. Art is left out.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        EnginePlayer.RegisterScene(Scene.Loading.ToString(), Loading);
        EnginePlayer.RegisterScene(Scene.Top.ToString(), Top);
    }

    static void Loading()
    {
        new GameObject("GameStart").AddComponent<GameStart>();
    }

    static void Top()
    {
    }
}
