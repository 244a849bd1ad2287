/*
 * Boots the game from the Loading scene and checks that within two frames it has moved to Top,
 * with the target frame rate set to 40 and no exceptions.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void GameStartLoadsTop()
    {
        Sandbox.Run(() =>
        {
            Scenes.Register();
            EnginePlayer.LoadFirstScene(Scene.Loading.ToString());
            Assert.Equal(Scene.Loading, Navigator.CurrentScene);
            EnginePlayer.Frames(2);
            Assert.Equal(Scene.Top, Navigator.CurrentScene);
            Assert.Equal("Top", Application.loadedLevelName);
            Assert.Equal(40, Application.targetFrameRate);
            Assert.Empty(EnginePlayer.Exceptions);
        });
    }
}
