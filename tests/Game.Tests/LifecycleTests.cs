/*
 * Drives the running game through rewarded ads, reminder scheduling, the back key and long pauses,
 * and checks each effect on the kitchen's EducationData, the UI tree text and the save folder.
 * Each test runs inside GameRun.Isolated and starts the kitchen itself. The helpers read the tree,
 * pin NTPManger's server time and compute the wall-clock Unix time, so that absences of an exact
 * length can be faked between a pause and a resume.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EducationUI;
using FairyGUI;
using GameLib.NotificationCenter;
using UnityEngine;
using UnityEngine.SceneManagement;
using UTNotifications;
using Xunit;

public class LifecycleTests
{
    /// <summary>
    /// Path prefix of the kitchen's main node in the UI tree; tests append a child path to it.
    /// </summary>
    const string Main = "EducationAdapterNode/adaoterNode/mainNode/";

    static EducationData Data => EducationNode.Instance.mainData;

    /// <summary>
    /// True when the tree dump for path begins with its last segment. For "a/b/PropWindow" the text
    /// after the last '/' is "PropWindow"; with no '/', LastIndexOf gives -1, so the whole path is
    /// used.
    /// </summary>
    static bool Shows(string path) => TextScreen.Tree(path).StartsWith(path.Substring(path.LastIndexOf('/') + 1));

    // The game reads the time from NTPManger; a server time at a whole second holds that second for the next moment.
    static void SetClock(double unixSeconds) => NTPManger.Instance.ServerTime = unixSeconds;

    /// <summary>
    /// Wall-clock seconds since NTPManger.UnixDateTime, taken from UTC so it does not depend on the
    /// machine's time zone.
    /// </summary>
    static double Now => (DateTime.UtcNow - NTPManger.UnixDateTime).TotalSeconds;

    [Fact]
    public void RewardedAdPaysOnlyOnATrueResultAndATimeOutShowsTheNotice() => GameRun.Isolated(() =>
    {
        GameRun.StartInKitchen("lifecycle-ads");
        GameRun.Tap(Main + "tableNode/speedBtn");
        float delay = Data.speedupDelay;
        // A false result must leave the speed-up delay exactly as it was.
        NotificationCenter.Default.Post("PlayRewardAdResult", null, false);
        Assert.Equal(delay, Data.speedupDelay);

        // The speed button opened PropWindow; tapping its ad button plays the ad and yields a true
        // result.
        Assert.StartsWith("tapped", TextScreen.Tap("PropWindow/PropMainNode/mainNode/adBtn"));
        GameRun.Wait(0.2f);
        // The delay must grow by the configured interval, with one unit of slack for ticking
        // during the 0.2 s wait.
        Assert.True(Data.speedupDelay > delay + DataHandler<SpeedupDataHandler>.Instance.speedupConfig.interval - 1);

        NotificationCenter.Default.Post("AgainRequestRewardTimeOut", null, null);
        // Tree("") dumps the whole screen, so the notice is found in whichever window holds it.
        Assert.Contains("The video could not be played.", TextScreen.Tree(""));
    });

    [Fact]
    public void RemindersAreClearedAtStartScheduledOnFocusLossAndNotWhenRefused() => GameRun.Isolated(() =>
    {
        Manager.Instance.Initialize(true);
        Manager.Instance.ScheduleNotification(60, "old", "old", 99);
        GameRun.StartInKitchen("lifecycle-reminders");
        var scheduled = Manager.Instance.Scheduled;
        Assert.False(scheduled.ContainsKey(99));
        GameRun.RunUntil(() => scheduled.ContainsKey(UTNotificationId.Turntable), 3);
        Assert.True(scheduled.ContainsKey(UTNotificationId.Turntable));
        // Cleared so that only what focus loss schedules is seen below.
        scheduled.Clear();
        EngineLoop.SetFocus(false);
        // Focus loss schedules the login reminder with trigger and repeat interval both 43200.
        Assert.Equal((43200, 43200), (scheduled[UTNotificationId.Login].trigger, scheduled[UTNotificationId.Login].interval));
        EngineLoop.SetFocus(true);

        scheduled.Clear();
        // With reminders refused, the same focus loss must schedule nothing.
        Manager.Instance.Allowed = false;
        try
        {
            EngineLoop.SetFocus(false);
            Assert.Empty(scheduled);
        }
        finally
        {
            // Restored in finally so that later tests still schedule reminders on this shared
            // Manager.
            Manager.Instance.Allowed = true;
        }
    });

    [Fact]
    public void BackKeyClosesTheTopPopupThenAsksAndOkSavesAndQuits() => GameRun.Isolated(() =>
    {
        // The save folder is kept so that event.json can be read from its prefs folder after the
        // quit.
        string save = GameRun.NewSave("lifecycle-back");
        GameRun.StartInKitchen("lifecycle-back", save);
        TextScreen.Tap(Main + "tableNode/speedBtn");
        GameRun.Wait(0.5f);
        Assert.True(Shows("PropWindow"));
        EngineLoop.PressKey(KeyCode.Escape);
        GameRun.Wait(1);
        Assert.False(Shows("PropWindow"));

        EngineLoop.PressKey(KeyCode.Escape);
        GameRun.Wait(0.5f);
        Assert.Contains("Do you really want to exit the game?", TextScreen.Tree("SimpleAlertWindow"));
        Assert.StartsWith("tapped", TextScreen.Tap("SimpleAlertWindow/AlertNode/contentNode/confirmButton"));
        Assert.True(EngineLoop.QuitRequested);
        // Confirming the exit stamps the offline time and writes it to event.json; the raw JSON
        // text must hold "lastOfflineTime":<stamp>.
        int stamp = Data.currentEventData.lastOfflineTime;
        Assert.True(stamp > 0);
        Assert.Contains("\"lastOfflineTime\":" + stamp, File.ReadAllText(Path.Combine(save, "prefs", "event.json")));
    });

    [Fact]
    public void APauseOf3600SecondsReloadsTheLoadingSceneAndAShorterOneDoesNot() => GameRun.Isolated(() =>
    {
        GameRun.StartInKitchen("lifecycle-pause");
        var loaded = new List<int>();
        // Records the build index of every scene loaded during the two absences.
        UnityEngine.Events.UnityAction<Scene, LoadSceneMode> onLoaded = (scene, mode) => loaded.Add(scene.buildIndex);
        SceneManager.sceneLoaded += onLoaded;
        try
        {
            foreach (int away in new[] { 3599, 3600 })
            {
                // Floored to a whole second so that the absence is exactly 3599 or 3600 seconds.
                double at = Math.Floor(Now);
                SetClock(at);
                EngineLoop.SetFocus(false);
                EngineLoop.SetPause(true);
                SetClock(at + away);
                EngineLoop.SetPause(false);
                EngineLoop.SetFocus(true);
                GameRun.Wait(0.5f);
                // Only the first pass may assert nothing loaded; the 3600 pass starts the reload.
                if (away == 3599) Assert.Empty(loaded);
            }
            // A reload goes through the loading scene (index 1) and then the kitchen (index 2);
            // the test waits up to 30 seconds for the new EducationNode.
            GameRun.RunUntil(() => loaded.Contains(2) && EducationNode.Instance != null, 30);
            // The exact list [1, 2] also proves that the 3599 pass loaded nothing later.
            Assert.Equal(new[] { 1, 2 }, loaded);
        }
        finally
        {
            // Unhooked so that the handler does not keep recording in later tests.
            SceneManager.sceneLoaded -= onLoaded;
            // Sets server time back to wall-clock time after the one-hour jump.
            SetClock(Now);
        }
    });
}
