/*
 * Starts the game with a fresh save folder, runs all the game assembly's UI binders, adds every
 * package folder under Resources/UI and builds each XML component in them by package and file
 * name. A component fails when building throws or produces a class whose name differs from its
 * file name, and every failure is collected so one run reports them all.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EducationUI;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LayoutTests
{
    // With the game started (its singletons and data are what some components read while they are built),
    // every layout under Resources/UI builds, through the binders' registrations, into its own class.
    [Fact]
    public void EveryComponentIsCreatedFromItsLayout() => GameRun.Isolated(() =>
    {
        EngineLoop.Reset();
        EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "game-layout-" + Guid.NewGuid().ToString("N"));
        GameHost.RegisterScenes();
        SceneManager.LoadScene(0);
        // Runs up to 3000 frames until the kitchen node and its unit manager exist, and continues
        // either way.
        for (int i = 0; i < 3000 && (EducationNode.Instance == null || EducationNode.Instance.unitMgr == null); i++) EngineLoop.RunFrame();

        foreach (Type t in typeof(SettingManager).Assembly.GetTypes())
            if (t.Name.EndsWith("UIBinder")) t.GetMethod("BindAll")?.Invoke(null, null);
        string[] dirs = Directory.GetDirectories(Path.Combine(AppContext.BaseDirectory, "Resources", "UI"));
        // All packages are added before the first component is built, so a component can use items
        // from any other package.
        foreach (string dir in dirs) UIPackage.AddPackage(Path.GetFileName(dir));
        var failed = new List<string>();
        foreach (string dir in dirs)
        {
            string pkg = Path.GetFileName(dir);
            foreach (string file in Directory.GetFiles(dir, "*.xml"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                try
                {
                    GObject obj = UIPackage.CreateObject(pkg, name);
                    // A null result is recorded with an empty class name.
                    if (obj?.GetType().Name != name) failed.Add(pkg + "/" + name + ": built as " + obj?.GetType().Name);
                }
                catch (Exception e) { failed.Add(pkg + "/" + name + ": " + e.GetBaseException().Message); }
            }
        }
        // The message lists every failure, one per line.
        Assert.True(failed.Count == 0, string.Join("\n", failed));
    });
}
