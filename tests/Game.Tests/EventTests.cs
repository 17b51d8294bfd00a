using System.Linq;
using EducationUI;
using FairyGUI;
using UnityEngine.SceneManagement;
using Xunit;

public class EventTests
{
    const string WorldMap = "EducationAdapterNode/adaoterNode/mainNode/worldMapBtn";
    const string Alert = "EventAlertWindow/EventAlertMainNode/";

    static EventData Paris => DataHandler<EventDataHandler>.Instance.getEventData("paris");
    static EducationData Data => EducationNode.Instance.mainData;

    static bool Shows(string path) => !TextScreen.Tree(path).StartsWith("error");

    static void TapWhenShown(string path)
    {
        GameRun.RunUntil(() => Shows(path), 5);
        GameRun.Wait(0.5f);
        Assert.StartsWith("tapped", TextScreen.Tap(path));
    }

    /// <summary>Reaching dish 4 unlocks Paris; the player closes the unlock popup and opens the map.</summary>
    static void OpenParisOnTheMap(string name)
    {
        GameRun.StartInKitchen(name);
        DataHandler<UnlockSystemDataHandler>.Instance.checkUnlockSystemByFoodId(4);
        TapWhenShown("EventUnlockWindow/EventUnlockMainNode/closeButton");
        TapWhenShown(WorldMap);
    }

    static void EnterParis(string name)
    {
        OpenParisOnTheMap(name);
        TapWhenShown(Alert + "mainNode/okButton");
        GameRun.RunUntil(() => EducationNode.Instance != null && Data.currentEventData.isEvent && Shows(Alert), 10);
    }

    static void TimeRunsOut()
    {
        Paris.limitTargetTime = NTPManger.Instance.time;
        GameRun.RunUntil(() => TextScreen.Tree(Alert + "mainNode").Contains("status=eventOvertime"), 3);
    }

    [Fact]
    public void TheWorldMapShowsTheLockWindowUntilACityUnlocksThenTheCityPopup() => GameRun.Isolated(() =>
    {
        GameRun.StartInKitchen("events-map");
        TapWhenShown(WorldMap);
        Assert.Contains("FoodUnlockNode2", TextScreen.Tree("EventLockWindow"));
        TapWhenShown("EventLockWindow/EventLockMainNode/closeButton");

        GameRun.RunUntil(() => !Shows("EventLockWindow"), 2);
        DataHandler<EventDataHandler>.Instance.unlockEventById(1);
        TapWhenShown(WorldMap);
        GameRun.RunUntil(() => Shows(Alert), 3);
        Assert.Contains("CityListCellNode", TextScreen.Tree("EventWindow"));
        string alert = TextScreen.Tree(Alert + "mainNode");
        Assert.Contains("status=eventEnter", alert);
        Assert.Contains("\"Paris\"", alert);
    });

    [Fact]
    public void EnteringACityHopsThroughLoadingAndReloadsTheKitchenAsThatCity() => GameRun.Isolated(() =>
    {
        OpenParisOnTheMap("events-enter");
        var loaded = new System.Collections.Generic.List<int>();
        UnityEngine.Events.UnityAction<Scene, LoadSceneMode> onLoaded = (scene, mode) => loaded.Add(scene.buildIndex);
        SceneManager.sceneLoaded += onLoaded;
        TapWhenShown(Alert + "mainNode/okButton");
        GameRun.RunUntil(() => EducationNode.Instance != null && Data.currentEventData.isEvent, 10);
        SceneManager.sceneLoaded -= onLoaded;

        Assert.Equal(new[] { (int)SceneName.LoadingScene, (int)SceneName.Education }, loaded);
        Assert.Equal("paris", SingletonData<SettingManager>.Instance.currentSceneName);
        Assert.Same(Paris, Data.currentEventData);
        Assert.Equal(1, Paris.enterCount);
        Assert.Equal(3, Paris.goldKey);
        Assert.Contains("tableNode (TableNode) [eventType=paris", TextScreen.Tree("EducationAdapterNode"));
    });

    [Fact]
    public void PlayingStartsTheCountdownOnceAndTheBackButtonReturnsHomeToTheMap() => GameRun.Isolated(() =>
    {
        EnterParis("events-play");
        Assert.Contains("status=eventShow", TextScreen.Tree(Alert + "mainNode"));
        Assert.Equal(0, Paris.limitTargetTime);
        TapWhenShown(Alert + "closeButton");
        int target = Paris.limitTargetTime;
        Assert.InRange(target - NTPManger.Instance.time, 86398, 86400);
        Assert.Equal(86400 - 1800, UTNotifications.Manager.Instance.Scheduled[UTNotificationId.Event + 1].trigger);
        Paris.eventUnlockStart();
        Assert.Equal(target, Paris.limitTargetTime);

        TapWhenShown("EducationAdapterNode/adaoterNode/mainNode/backButton");
        GameRun.RunUntil(() => EducationNode.Instance != null && !Data.currentEventData.isEvent && Shows("EventWindow"), 10);
        Assert.Equal("main", SingletonData<SettingManager>.Instance.currentSceneName);
        Assert.True(Shows("EventWindow"));
    });

    [Fact]
    public void AtTimeOutGemsBuyOneExtension() => GameRun.Isolated(() =>
    {
        EnterParis("events-overtime");
        TapWhenShown(Alert + "closeButton");
        GameRun.RunUntil(() => !Shows(Alert), 2);
        TimeRunsOut();
        Assert.Contains("\"5\"", TextScreen.Tree(Alert + "mainNode/overtimeBtn"));
        double gems = Data.getTotalGem;
        TapWhenShown(Alert + "mainNode/overtimeBtn");

        Assert.Equal(gems - 5, Data.getTotalGem);
        Assert.Equal(1, Paris.overtimeCount);
        Assert.Equal(EventStatus.Unlock, Paris.status);
        Assert.Equal(3600, Paris.limitRemainTime);
        Assert.False(Paris.checkOvertime());
    });

    [Fact]
    public void AtTimeOutWithoutAnExtensionTheProgressIsClearedAndGemsRetryTheCity() => GameRun.Isolated(() =>
    {
        EnterParis("events-timeout");
        TapWhenShown(Alert + "closeButton");
        GameRun.RunUntil(() => !Shows(Alert), 2);
        Paris.currentFoodId = 2;
        TimeRunsOut();
        TapWhenShown(Alert + "closeButton");
        GameRun.RunUntil(() => EducationNode.Instance != null && !Data.currentEventData.isEvent && Shows(Alert), 10);

        Assert.Equal(0, Paris.currentFoodId);
        Assert.True(Paris.needClearData);
        Assert.Equal(EventStatus.Refresh, Paris.status);
        Assert.Contains("status=refreshByGem", TextScreen.Tree(Alert + "mainNode"));
        double gems = Data.getTotalGem;
        TapWhenShown(Alert + "mainNode/gemBtn");
        GameRun.RunUntil(() => EducationNode.Instance != null && Data.currentEventData.isEvent, 10);
        Assert.Equal(gems - 20, Data.getTotalGem);
        Assert.Equal(EventStatus.Unlock, Paris.status);
    });

    [Fact]
    public void ReachingTheTopDishPaysTheRewardsOnceAndSendsTheEventToRefresh() => GameRun.Isolated(() =>
    {
        EnterParis("events-complete");
        TapWhenShown(Alert + "closeButton");
        GameRun.RunUntil(() => !Shows(Alert), 2);
        var units = EducationNode.Instance.unitMgr;
        units.createFoodByOperate(3, FoodSource.QuickBuy);
        units.createFoodByOperate(3, FoodSource.QuickBuy);
        var threes = units.foods.Cast<Food>().Where(f => f.foodData.id == 3).ToArray();
        GameRun.RunUntil(() => threes.All(f => f.foodStatus == 2), 2);
        double gems = Data.getTotalGem;

        TextScreen.Drag(GameRun.PathOf(threes[1].node), GameRun.PathOf(threes[0].node));
        TapWhenShown("MergeFoodWindow/MergeFoodMainNode/closeButton");
        GameRun.RunUntil(() => Shows("EventInsertWindow"), 3);
        Assert.Equal(gems + 10, Data.getTotalGem);
        Assert.Equal(EventStatus.Refresh, Paris.status);
        Assert.Equal(1, Paris.finishCount);
        Assert.False(UTNotifications.Manager.Instance.Scheduled.ContainsKey(UTNotificationId.Event + 1));
        Data.eventOver();
        Assert.Equal(gems + 10, Data.getTotalGem);

        TapWhenShown("EventInsertWindow/EventInsertMainNode/closeButton");
        GameRun.RunUntil(() => EducationNode.Instance != null && !Data.currentEventData.isEvent, 10);
        Assert.True(Paris.needClearData);
    });

    [Fact]
    public void ReachingTheUnlockDishOpensEventUnlockWindow() => GameRun.Isolated(() =>
    {
        GameRun.StartInKitchen("events-unlock");
        DataHandler<UnlockSystemDataHandler>.Instance.checkUnlockSystemByFoodId(4);
        GameRun.RunUntil(() => Shows("EventUnlockWindow"), 5);
        Assert.Contains("\"Paris unlock\"", TextScreen.Tree("EventUnlockWindow"));
        Assert.Equal(EventStatus.Unlock, Paris.status);
        Assert.Equal(EventStatus.Lock, DataHandler<EventDataHandler>.Instance.getEventData("tokyo").status);
    });
}
