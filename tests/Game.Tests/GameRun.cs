using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game for a test: in this process through the host's scene list, or as the host program itself
/// reading commands, the way a player runs it.
/// </summary>
public static class GameRun
{
    public static string NewSave(string name) => Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"));

    /// <summary>Starts scene 0 with an empty save and runs frames until the main scene's EducationNode runs.</summary>
    public static void Start(string name, string save = null)
    {
        EngineLoop.Reset();
        EngineLoop.DataPath = save ?? NewSave(name);
        // A new process has no Global until the Loading scene asks for it; the constructor replaces the one a
        // test before left behind, once the Loading scene's objects stand.
        UnityEngine.Events.UnityAction<Scene, LoadSceneMode> renew = null;
        renew = (scene, mode) => { if (scene.buildIndex == 1) { SceneManager.sceneLoaded -= renew; new Global(); } };
        SceneManager.sceneLoaded += renew;
        GameHost.RegisterScenes();
        SceneManager.LoadScene(0);
        RunUntil(() => SceneManager.GetActiveScene().buildIndex == 2 && EducationUI.EducationNode.Instance != null, 60);
    }

    public static void RunUntil(Func<bool> done, float seconds)
    {
        float end = Time.realtimeSinceStartup + seconds;
        while (!done() && Time.realtimeSinceStartup < end) EngineLoop.RunFrame();
    }

    public static void Wait(float seconds) => RunUntil(() => false, seconds);

    /// <summary>Runs the host program with the save folder and commands (one a line) and returns what it printed.</summary>
    public static string Host(string save, params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Host.dll")}\" --save \"{save}\"")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        using var process = Process.Start(info);
        var output = process.StandardOutput.ReadToEndAsync();
        foreach (var command in commands) process.StandardInput.WriteLine(command);
        process.StandardInput.WriteLine("quit");
        process.StandardInput.Close();
        process.WaitForExit(120000);
        return output.Result;
    }
}
