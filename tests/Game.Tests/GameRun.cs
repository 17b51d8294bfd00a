using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: tests that start the game must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
        Boot(save ?? NewSave(name));
        RunUntil(() => SceneManager.GetActiveScene().buildIndex == 2 && EducationUI.EducationNode.Instance != null, 60);
    }

    /// <summary>Starts scene 0 on the save folder, as a new process does, without running a frame.</summary>
    public static void Boot(string save)
    {
        EngineLoop.Reset();
        EngineLoop.DataPath = save;
        // A new process has no Global until the Loading scene asks for it; the constructor replaces the one a
        // test before left behind, once the Loading scene's objects stand.
        UnityEngine.Events.UnityAction<Scene, LoadSceneMode> renew = null;
        renew = (scene, mode) => { if (scene.buildIndex == 1) { SceneManager.sceneLoaded -= renew; new Global(); } };
        SceneManager.sceneLoaded += renew;
        GameHost.RegisterScenes();
        SceneManager.LoadScene(0);
    }

    /// <summary>Starts as Start does, then runs frames until the new kitchen is in play.</summary>
    public static void StartInKitchen(string name, string save = null)
    {
        // The kitchen of a start before stays in EducationNode.Instance until the new one wakes.
        var before = EducationUI.EducationNode.Instance;
        Start(name, save);
        RunUntil(() => EducationUI.EducationNode.Instance != before && EducationUI.EducationNode.Instance.status == GameStatus.Progress, 10);
    }

    /// <summary>Taps path as the host does, fails with the screen when the tap is refused, then lets wait seconds pass.</summary>
    public static void Tap(string path, float wait = 0.5f)
    {
        string said = TextScreen.Tap(path);
        Assert.True(said.StartsWith("tapped"), said + "\n" + TextScreen.Tree(""));
        Wait(wait);
    }

    public static void RunUntil(Func<bool> done, float seconds)
    {
        float end = Time.realtimeSinceStartup + seconds;
        while (!done() && Time.realtimeSinceStartup < end) EngineLoop.RunFrame();
    }

    public static void Wait(float seconds) => RunUntil(() => false, seconds);

    /// <summary>The host's path of a UI object: keys from GRoot down, each with its place among equal keys.</summary>
    public static string PathOf(GObject o)
    {
        var parts = new List<string>();
        for (; o != GRoot.inst; o = o.parent)
        {
            string key = Key(o);
            parts.Insert(0, key + "[" + o.parent.GetChildren().TakeWhile(c => c != o).Count(c => Key(c) == key) + "]");
        }
        return string.Join("/", parts);
    }

    public static string Key(GObject o) => string.IsNullOrEmpty(o.name) ? o.GetType().Name : o.name;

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

    /// <summary>
    /// Runs a test body as in a new process: the game, its stand-ins and this test assembly are loaded afresh, so no
    /// static state of a game an earlier test played is left. The body is a lambda that captures nothing; its
    /// arguments are passed on.
    /// </summary>
    public static void Isolated(Delegate body, params object[] args)
    {
        var context = new FreshContext();
        try
        {
            var tests = context.LoadFromAssemblyPath(typeof(GameRun).Assembly.Location);
            var method = (MethodInfo)tests.ManifestModule.ResolveMethod(body.Method.MetadataToken);
            method.Invoke(method.IsStatic ? null : Activator.CreateInstance(method.DeclaringType, true), args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            context.Unload();
        }
    }

    class FreshContext : AssemblyLoadContext
    {
        static readonly string[] Fresh = { "Game", "Stubs", "Host", "Game.Tests" };

        public FreshContext() : base(isCollectible: true) { }

        protected override Assembly Load(AssemblyName name) =>
            Array.IndexOf(Fresh, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
    }
}
