using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: tests that start the game must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void StartSceneLoadsTheLoadingScene() => GameRun.Isolated(() =>
    {
        EngineLoop.Reset();
        EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "game-start-" + Guid.NewGuid().ToString("N"));
        GameHost.RegisterScenes();
        SceneManager.LoadScene(0);
        EngineLoop.RunFrame();
        Assert.Equal("Start", SceneManager.GetActiveScene().name);

        for (int i = 0; i < 3; i++) EngineLoop.RunFrame();

        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Null(GameObject.Find("StartController"));
        Assert.NotNull(GameObject.Find("LoadingController"));
    });
}
