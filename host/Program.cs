/*
 * Runs the game as a console program. It registers each scene with the components built for it,
 * loads scene 0, then drives frames from commands typed on standard input. A background thread
 * queues input lines so the main loop never blocks. Each pass of the loop takes one queued
 * command, or else runs a frame, or sleeps while paused. Only Command changes the paused flag,
 * through a reference.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: the build's scene list, the frame loop, app pause/focus, and the screen and touch as text.
/// </summary>
public static class GameHost
{
    public static void RegisterScenes()
    {
        EngineLoop.RegisterScene(0, "Start", () => Make("StartController", "StartController"));
        EngineLoop.RegisterScene(1, "Loading", () =>
        {
            Make("LoadingController", "LoadingController");
            Make("Bmob", "cn.bmob.api.BmobUnity");
        });
        EngineLoop.RegisterScene(2, "Education", () => Make("EducationController", "FairyGUI.UIPanel", "EducationController", "PretreatEducationController"));
        EngineLoop.RegisterScene(3, "Transition", () => Make("TransitionController", "TransitionController"));
    }

    static void Make(string name, params string[] typeNames)
    {
        var go = new GameObject(name);
        foreach (var typeName in typeNames)
        {
            // Looks in the Game assembly first, then in the assembly that defines GameObject. A
            // name found in neither is logged and skipped, and the object keeps whatever
            // components were found.
            var type = Type.GetType(typeName + ", Game") ?? typeof(GameObject).Assembly.GetType(typeName);
            if (type != null) go.AddComponent(type);
            else Console.WriteLine("[Host] no class " + typeName);
        }
    }

    public static int Main(string[] args)
    {
        // The test i + 1 < args.Length keeps args[++i] in range, so a trailing --save with no
        // value after it is ignored.
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--save") EngineLoop.DataPath = args[++i];
        RegisterScenes();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine($"[Host] scene {scene.buildIndex} {scene.name} loaded");
        SceneManager.LoadScene(0);

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        bool paused = false;
        // Runs about one second of frames before any command is read.
        Wait(1f, paused);
        while (!EngineLoop.QuitRequested)
        {
            if (lines.TryTake(out var line))
            {
                // Queued commands run back to back with no frame between them, unless one of them
                // is wait.
                if (!Command(line.Trim(), ref paused)) break;
            }
            else if (lines.IsCompleted) break;
            else if (paused) Thread.Sleep(10);
            else EngineLoop.RunFrame();
        }
        // Input ended or quit was typed without the game asking to quit. Unless already paused,
        // the game then gets the same lost-focus-then-pause steps as the pause command.
        if (!EngineLoop.QuitRequested && !paused)
        {
            EngineLoop.SetFocus(false);
            EngineLoop.SetPause(true);
        }
        return 0;
    }

    static bool Command(string line, ref bool paused)
    {
        if (line.Length == 0) return true;
        Console.WriteLine("> " + line);
        // A null separator array splits on whitespace. The limit of 3 leaves everything after the
        // second word in parts[2], which drag uses as its second argument.
        var parts = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
        string arg = parts.Length > 1 ? parts[1] : "";
        // An exception from parsing or from a screen command is printed, and the loop goes on;
        // only quit ends it.
        try
        {
            switch (parts[0])
            {
                case "wait": Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture), paused); break;
                case "tree": Console.WriteLine(TextScreen.Tree(arg)); break;
                case "tap": Console.WriteLine(TextScreen.Tap(arg)); break;
                case "drag": Console.WriteLine(TextScreen.Drag(arg, parts.Length > 2 ? parts[2] : "")); break;
                // Uses the raw text after the five characters of "type ", so spaces inside the
                // typed text are kept.
                case "type": Console.WriteLine(TextScreen.Type(line.Length > 5 ? line.Substring(5) : "")); break;
                case "back": EngineLoop.PressKey(KeyCode.Escape); break;
                case "pause":
                    if (!paused) { EngineLoop.SetFocus(false); EngineLoop.SetPause(true); paused = true; }
                    break;
                case "resume":
                    if (paused) { EngineLoop.SetPause(false); EngineLoop.SetFocus(true); paused = false; }
                    break;
                case "quit": return false;
                default: Console.WriteLine("unknown command: " + parts[0]); break;
            }
        }
        catch (Exception e) { Console.WriteLine("error: " + e); }
        return true;
    }

    /// <summary>
    /// paused is a copy here. A wait while paused only sleeps, and a wait that runs frames ends
    /// early once the game asks to quit.
    /// </summary>
    static void Wait(float seconds, bool paused)
    {
        float end = Time.realtimeSinceStartup + seconds;
        while (Time.realtimeSinceStartup < end && !EngineLoop.QuitRequested)
        {
            if (paused) Thread.Sleep(10);
            else EngineLoop.RunFrame();
        }
    }
}
