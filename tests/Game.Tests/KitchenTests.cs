/*
 * Tests the kitchen's rules for buying, producing, moving, serving, merging, levelling and queued
 * popups, acting through host paths and checking EducationData, UnitManager and the windows open
 * under GRoot. Every test runs inside GameRun.Isolated, and Arrive starts a new player and, by
 * default, completes all guides through the game's internal guide handler. Call reaches internal
 * singletons by reflection, Buy quick-buys a dish and waits until it reaches status 2, and Drag
 * drags a dish and then lets 0.2 seconds pass so the result has settled before a test reads it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EducationUI;
using FairyGUI;
using Xunit;

public class KitchenTests
{
    const string Table = "EducationAdapterNode/adaoterNode/mainNode/tableNode";
    const string QuickBuy = Table + "/quickBuyBtn";

    static EducationData Data => EducationNode.Instance.mainData;
    static UnitManager Units => EducationNode.Instance.unitMgr;
    static double Gold => Data.getTotalGold;
    /// <summary>
    /// Dishes marked deleteLater are left out, so a dish that was merged or trashed no longer
    /// counts.
    /// </summary>
    static List<Food> Foods => Units.foods.Cast<Food>().Where(f => !f.deleteLater).ToList();

    // A new player; skipGuides completes every guide (the loading screen's skip) so guide 1 blocks no job.
    static void Arrive(string name, bool skipGuides = true)
    {
        GameRun.Start(name);
        if (skipGuides) Call(typeof(DataHandler<>), "GuideDataHandler", "TestCompleteAllGuide");
        GameRun.RunUntil(() => EducationNode.Instance.status == GameStatus.Progress, 10);
        GameRun.Wait(0.5f);
    }

    // The game's internal handlers (no InternalsVisibleTo): DataHandler<T>/SingletonData<T>.Instance.Method(args).
    static object Call(System.Type holder, string type, string method, params object[] args)
    {
        System.Type t = typeof(EducationNode).Assembly.GetType(type);
        // FlattenHierarchy lets the static Instance property be found even when it is declared on
        // a base class of the holder type.
        object instance = holder.MakeGenericType(t).GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null);
        return t.GetMethod(method).Invoke(instance, args);
    }

    /// <summary>
    /// Parses an option name into the game's internal PopupNodeOption enum, ready to pass to
    /// PopupManager.
    /// </summary>
    static object Option(string name) => System.Enum.Parse(typeof(EducationNode).Assembly.GetType("PopupNodeOption"), name);

    static Food Buy()
    {
        // Snapshot of the dishes before the tap; the new dish is whatever was not there before.
        var before = Foods;
        TextScreen.Tap(QuickBuy);
        // Single fails the test if the tap added no dish or more than one.
        Food food = Foods.Except(before).Single();
        // Waits up to 1 second for status 2 but returns the dish either way.
        GameRun.RunUntil(() => food.foodStatus == 2, 1);
        return food;
    }

    static void Drag(Food food, GObject target)
    {
        TextScreen.Drag(GameRun.PathOf(food.node), GameRun.PathOf(target));
        GameRun.Wait(0.2f);
    }

    static string[] Windows() => GRoot.inst.GetChildren().OfType<Window>().Select(w => w.GetType().Name).ToArray();
    static bool WindowOpen(string name) => Windows().Contains(name);

    static void CloseMergeFoodWindow()
    {
        // The close button is tapped every frame until the tap is accepted, then up to 3 seconds
        // are allowed for the window to leave GRoot.
        GameRun.RunUntil(() => TextScreen.Tap("MergeFoodWindow/MergeFoodMainNode/closeButton").StartsWith("tapped"), 5);
        GameRun.RunUntil(() => !WindowOpen("MergeFoodWindow"), 3);
    }

    [Fact]
    public void ArrivalOpensOneQueuedWindowPerTriggerAndTheNextOnClose() => GameRun.Isolated(() =>
    {
        GameRun.Start("kitchen-arrive");
        // Two popups are queued before arrival, so the assertions below can show them opening one
        // after the other.
        Call(typeof(SingletonData<>), "PopupManager", "AddPopupOption", Option("EventShowReward"));
        Call(typeof(SingletonData<>), "PopupManager", "AddPopupOption", Option("BoostShow"));
        GameRun.RunUntil(() => EducationNode.Instance.status == GameStatus.Progress && !WindowOpen("LoadingWindow"), 10);
        GameRun.Wait(1);
        // The entrance's trigger (first start of the process) or ours; a second one opens nothing more.
        Call(typeof(SingletonData<>), "PopupManager", "TriggerPopupOption", true);
        Call(typeof(SingletonData<>), "PopupManager", "TriggerPopupOption", true);
        GameRun.Wait(0.5f);
        // The kitchen's animation controller must be on its first page while the popup is shown.
        Assert.Equal(0, EducationNode.Instance.aniStatus.selectedIndex);
        // Only the first queued window is open, even after two triggers.
        Assert.Equal(new[] { "EventAlertWindow" }, Windows());
        Assert.StartsWith("tapped", TextScreen.Tap("EventAlertWindow/EventAlertMainNode/closeButton"));
        // Closing it brings up the next queued window.
        GameRun.RunUntil(() => WindowOpen("BoostWindow"), 3);
        Assert.Equal(new[] { "BoostWindow" }, Windows());
    });

    [Fact]
    public void QuickBuyPutsADishOnAFreePlateAndRaisesThePrice() => GameRun.Isolated(() =>
    {
        Arrive("kitchen-buy");
        double cost = Data.getFoodCostByLogic(Data.currentBuyId);
        // Gold equal to the price shows the can-buy page and buys.
        Data.costGold(Gold - cost);
        GameRun.Wait(0.1f);
        // Index 1 of canBuyStatus is the page shown when the gold covers the price.
        Assert.Equal(1, EducationNode.Instance.quickBuyButton.canBuyStatus.selectedIndex);
        Food food = Buy();
        Assert.Equal(Data.currentBuyId, food.foodData.id);
        // Compared to 6 decimal places, since gold is a double.
        Assert.Equal(0, Gold, 6);
        Assert.True(Data.getFoodCostByLogic(Data.currentBuyId) > cost);
        // The button's label shows the raised price.
        Assert.Contains("countLabel (GTextField) \"$ 21.4\"", TextScreen.Tree(QuickBuy));
    });

    [Fact]
    public void QuickBuyWithTooLittleGoldSpendsNothing() => GameRun.Isolated(() =>
    {
        Arrive("kitchen-poor");
        // Leaves 1 gold, below any dish price, so the tap must be refused.
        Data.costGold(Gold - 1);
        int count = Foods.Count;
        TextScreen.Tap(QuickBuy);
        Assert.Contains("Not enough gold.", TextScreen.Tree("NoticeInformationNode"));
        Assert.Equal(count, Foods.Count);
        Assert.Equal(1, Gold);
    });

    [Fact]
    public void QuickBuyWithEveryPlateFullSpendsNothing() => GameRun.Isolated(() =>
    {
        Arrive("kitchen-full");
        while (!Units.getPlateFull()) Buy();
        double gold = Gold;
        TextScreen.Tap(QuickBuy);
        Assert.Contains("The plates are full.", TextScreen.Tree("NoticeInformationNode"));
        Assert.Equal(gold, Gold);
    });

    [Fact]
    public void TheKitchenProducesADishWhoseLidOpensOnATap() => GameRun.Isolated(() =>
    {
        Arrive("kitchen-produce");
        // With guides done, the kitchen makes a dish by itself within 7 seconds.
        GameRun.RunUntil(() => Foods.Count > 0, 7);
        Food food = Foods.Single();
        Assert.Equal(FoodSource.Produce, food.foodData.source);
        Assert.Equal(1, food.foodStatus);
        // The dish is given time before its lid is tapped.
        GameRun.Wait(1.5f);
        TextScreen.Tap(GameRun.PathOf(food.node));
        GameRun.RunUntil(() => food.foodStatus == 2, 3);
        Assert.Equal(2, food.foodData.status);
    });

    [Fact]
    public void GuideOneMergeMakesTheNextDishAndOpensMergeFoodWindow() => GameRun.Isolated(() =>
    {
        // Guides are not skipped, so guide 1 runs and its merge is the one checked here.
        Arrive("kitchen-merge", false);
        GameRun.RunUntil(() => TextScreen.Tree("GuideNodeLayer").Contains("Welcome to your restaurant!"), 5);
        TextScreen.Tap("GuideNodeLayer/touchGuideNode");
        GameRun.Wait(0.5f);
        // target is bought first, so its plate is where the merged dish must appear.
        Food target = Buy(), dragged = Buy();
        Plate plate = target.plate;
        // Two dishes of id 1 merge into id 2 on the target's plate and raise currentMaxId to 2.
        Drag(dragged, target.node);
        Assert.Equal(2, plate.food.foodData.id);
        Assert.Equal(2, Data.currentMaxId);
        Assert.True(WindowOpen("MergeFoodWindow"));
    });

    [Fact]
    public void DishesMoveSwapAndGoToTheTrash() => GameRun.Isolated(() =>
    {
        Arrive("kitchen-move");
        Food a = Buy(), b = Buy(), c = Buy();
        Drag(b, a.node);
        CloseMergeFoodWindow();
        Food two = Foods.Single(f => f.foodData.id == 2);
        // The first unlocked plate holding no dish is the move target.
        Plate free = Units.plates.Cast<Plate>().First(p => p.plateStatus == PlateStatus.Unlock && p.food == null);
        Drag(c, free.node);
        Assert.Same(free, c.plate);
        Plate twoPlate = two.plate;
        // Dropping c onto a plate that holds a dish swaps the two: each takes the other's plate.
        Drag(c, two.node);
        Assert.Same(twoPlate, c.plate);
        Assert.Same(free, two.plate);
        Drag(two, EducationNode.Instance.trashBtn);
        // After the trash only c is left, and the plate it vacated is empty.
        Assert.Equal(new[] { c }, Foods);
        Assert.Null(free.food);
    });

    [Fact]
    public void AServedDishPaysGoldEachLapAndATapCallsItBack() => GameRun.Isolated(() =>
    {
        Arrive("kitchen-serve");
        Food food = Buy();
        double gold = Gold;
        // Dropping a dish on the table's checkCircleGraph serves it, and the circle label reads
        // "1/2".
        Drag(food, ((TableNode)Units.table.node).checkCircleGraph);
        Assert.Equal(3, food.foodStatus);
        Assert.Contains("\"1/2\"", TextScreen.Tree(Table + "/startNode/circleNode"));
        GameRun.RunUntil(() => Gold > gold, 8);
        Assert.True(Gold > gold);
        // Tapping a served dish calls it back to status 2.
        TextScreen.Tap(GameRun.PathOf(food.node));
        GameRun.Wait(0.5f);
        Assert.Equal(2, food.foodStatus);
    });

    [Fact]
    public void ServingWithNoFreeWaiterSaysSo() => GameRun.Isolated(() =>
    {
        Arrive("kitchen-waiter");
        Food a = Buy(), b = Buy(), c = Buy();
        GObject loop = ((TableNode)Units.table.node).checkCircleGraph;
        Drag(a, loop);
        Drag(b, loop);
        // The third drag calls TextScreen.Drag directly, with no wait, so the notice is read
        // straight after it; c must stay at status 2.
        TextScreen.Drag(GameRun.PathOf(c.node), GameRun.PathOf(loop));
        Assert.Contains("Not enough waitresses.", TextScreen.Tree("NoticeInformationNode"));
        Assert.Equal(2, c.foodStatus);
    });

    [Fact]
    public void ANewTopDishOpensMergeFoodWindowAndSharingGivesGemsOnce() => GameRun.Isolated(() =>
    {
        Arrive("kitchen-top");
        Food a = Buy(), b = Buy();
        Drag(b, a.node);
        var window = (MergeFoodUI.MergeFoodMainNode)TextScreen.Find("MergeFoodWindow/MergeFoodMainNode");
        // Sharing is tried only once the window reports CanShare.
        GameRun.RunUntil(() => window.CanShare, 5);
        double gems = Data.getTotalGem;
        TextScreen.Tap("MergeFoodWindow/MergeFoodMainNode/shareBtn");
        GameRun.RunUntil(() => Data.getTotalGem > gems, 3);
        Assert.True(Data.getTotalGem > gems);
        gems = Data.getTotalGem;
        // A second share must not add gems.
        TextScreen.Tap("MergeFoodWindow/MergeFoodMainNode/shareBtn");
        GameRun.Wait(0.5f);
        Assert.Equal(gems, Data.getTotalGem);
    });

    [Fact]
    public void ExperienceFromMergesRaisesTheLevelWithPlatesAndWaiters() => GameRun.Isolated(() =>
    {
        Arrive("kitchen-level");
        // Baseline counts of unlocked plates and waiters to compare against after the level rises.
        int plates = Units.plates.Cast<Plate>().Count(p => p.plateStatus == PlateStatus.Unlock), waiters = Data.maxCircle;
        Food a = Buy(), b = Buy(), c = Buy(), d = Buy();
        Drag(b, a.node);
        CloseMergeFoodWindow();
        Drag(d, c.node);
        Food[] twos = Foods.Where(f => f.foodData.id == 2).ToArray();
        // Both dishes of id 2 must be at status 2 before they are merged.
        GameRun.RunUntil(() => twos.All(f => f.foodStatus == 2), 3);
        Drag(twos[1], twos[0].node);
        Assert.Equal(2, Data.userData.userLevel);
        Assert.True(WindowOpen("LevelUpWindow"));
        // Level 1, whose reward holds gems, stands once on the bar, so it reaches Lv.4.
        Assert.Contains("\"Lv.4\"", TextScreen.Tree("LevelUpWindow/LevelUpMainNode/rewardBarNode"));
        Assert.True(Units.plates.Cast<Plate>().Count(p => p.plateStatus == PlateStatus.Unlock) > plates);
        Assert.True(Data.maxCircle > waiters);
    });
}
