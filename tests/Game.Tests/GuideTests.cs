/*
 * Drives each in-game guide along the taps and drags a player would make, checking which guide and
 * step the game's guide handler holds and whether the guide is saved as complete. Every test runs
 * inside GameRun.Isolated. Restart or StartWith then brings up the kitchen, and StartWith rewrites
 * the saved guide table so that only the named guides are still pending. Guide and Step read the
 * handler by reflection and give 0 when nothing is current, so Guide == 0 means no guide is
 * running. Until repeats an action each frame until a condition holds, and Merge and CloseWindows
 * build on it to prepare the board between steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EducationUI;
using FairyGUI;
using GameLib.NotificationCenter;
using UnityEngine;
using Xunit;

public class GuideTests
{
    /// <summary>
    /// Host path of the kitchen table; tests append its buttons and startNode to it.
    /// </summary>
    const string Table = "EducationAdapterNode/adaoterNode/mainNode/tableNode";
    const string Mask = "GuideNodeLayer/touchGuideNode";

    static EducationNode Node => EducationNode.Instance;
    /// <summary>
    /// Rebuilt on every read and without dishes marked deleteLater, so indices such as Foods[0]
    /// always refer to the dishes now on the board, not ones being merged away or trashed.
    /// </summary>
    static List<Food> Foods => Node.unitMgr.foods.Cast<Food>().Where(f => !f.deleteLater).ToList();

    // GuideDataHandler is internal to the game: its fields by reflection.
    static object Instance(string type) => typeof(SingletonData<>).MakeGenericType(typeof(EducationNode).Assembly.GetType(type))
        .GetProperty("Instance").GetValue(null);
    /// <summary>
    /// Fetched from SingletonData&lt;T&gt;.Instance on each access, so after a Restart it is the
    /// handler the game currently holds.
    /// </summary>
    static object Handler => Instance("GuideDataHandler");
    static GuideData Current => (GuideData)Handler.GetType().GetField("CurrentGuideData").GetValue(Handler);
    /// <summary>
    /// Id of the running guide's config, or 0 when CurrentGuideData is null.
    /// </summary>
    static int Guide => Current?.GuideConfig.Id ?? 0;
    /// <summary>
    /// Id of the current step's config, or 0 when there is no guide or it has no current step;
    /// steps are checked against 1, 2, 3 and so on as they advance.
    /// </summary>
    static int Step => Current?.GuideCurrentStep?.Config.Id ?? 0;
    /// <summary>
    /// Calls the handler's GetGuideComplete for id and unboxes its bool, which tells whether that
    /// guide is stored as done.
    /// </summary>
    static bool Saved(int id) => (bool)Handler.GetType().GetMethod("GetGuideComplete").Invoke(Handler, new object[] { id });

    // As a fresh process: the saves a game before left pending go to its own folder, and the scene
    // counter and popup queue are reset the way the game's own reload does, so all data loads and
    // the entrance plays.
    static void Restart(string name, string save = null)
    {
        PlayerPrefsUtils.ForceSave();
        SettingManager.Instance.CleanCacheData();
        // PopupManager is internal, so its type is taken from the singleton instance and
        // clearOption is invoked by reflection on that same instance.
        Instance("PopupManager").GetType().GetMethod("clearOption").Invoke(Instance("PopupManager"), null);
        GameRun.Start(name, save);
    }

    // A new player whose saved guide table has every guide done but the pending ones.
    static void StartWith(string name, params int[] pending)
    {
        Restart(name);
        // userData maps each guide id, as a string key, to a dictionary that holds a "complete"
        // entry.
        var data = (Dictionary<string, object>)Handler.GetType().GetProperty("userData").GetValue(Handler);
        // Each guide is marked complete unless its parsed key is in pending; with pending {7, 10},
        // entries "7" and "10" become false and all others true.
        foreach (var pair in data) ((Dictionary<string, object>)pair.Value)["complete"] = !pending.Contains(int.Parse(pair.Key));
        // The edited table is written back under "guide", then ReloadUserData has the handler read
        // it in place of what it loaded at start.
        PlayerPrefsUtils.Save("guide", data);
        Handler.GetType().GetMethod("ReloadUserData").Invoke(Handler, null);
        // Runs frames until the kitchen is back in the Progress state.
        GameRun.RunUntil(() => Node.status == GameStatus.Progress, 10);
    }

    // Repeats the player's action each frame until the condition holds.
    static void Until(Func<bool> done, Action act, float seconds = 5)
    {
        // done is checked before acting, so no further action follows once it holds; it is checked
        // again after act so RunUntil stops in that same frame.
        GameRun.RunUntil(() => { if (!done()) act(); return done(); }, seconds);
        // RunUntil only stops at its time limit, so this assert is what turns a timeout into a
        // failure.
        Assert.True(done());
    }

    // Two dishes of this id, their lids opened, merged on a plate; the merge window closed. A dish of this id the
    // board already has is one of the two, so a dish made meanwhile still finds a free plate.
    static void Merge(int id)
    {
        // Starts counting from the dishes of this id already on the board and only makes the rest:
        // with one present one is made, with two or more none are.
        for (int i = Foods.Count(f => f.foodData.id == id); i < 2; i++) Node.unitMgr.createFoodById(id, 2, Node.unitMgr.getUnusedPlate());
        var pair = Foods.Where(f => f.foodData.id == id).ToList();
        // Each dish of the pair is tapped every frame until its lid is open and it reaches Stay,
        // since closed dishes are not merged here.
        foreach (Food f in pair) Until(() => f.foodStatus == FoodStatus.Stay, () => TextScreen.Tap(GameRun.PathOf(f.node)));
        // Dragging the second dish onto the first merges them into the next dish id.
        TextScreen.Drag(GameRun.PathOf(pair[1].node), GameRun.PathOf(pair[0].node));
        CloseWindows();
    }

    // Taps each window's close button once it takes the tap, until none is left.
    static void CloseWindows()
    {
        // next is set to Time.time plus one second after an accepted tap; until then no further
        // tap is sent to the top window.
        float next = 0;
        Until(() => GRoot.inst.GetTopWindow() == null, () =>
        {
            Window w = GRoot.inst.GetTopWindow();
            // The close button's path is the window's path, then its content pane's key at index
            // 0, then closeButton; only a reply starting with "tapped" counts as taken.
            if (Time.time > next && TextScreen.Tap(GameRun.PathOf(w) + "/" + GameRun.Key(w.contentPane) + "[0]/closeButton").StartsWith("tapped")) next = Time.time + 1;
        }, 10);
    }

    /// <summary>
    /// Posts a named notification with no sender or data; the tests use it to make a guide run its
    /// start check at once.
    /// </summary>
    static void Post(string name) => NotificationCenter.Default.Post(name, null, null, false);

    [Fact]
    public void GuideOneRunsToItsEndForANewPlayer() => GameRun.Isolated(() =>
    {
        Restart("guide1");
        // Guide 1 opens for a new player; its welcome text in the guide layer shows it has begun.
        GameRun.RunUntil(() => TextScreen.Tree("GuideNodeLayer").Contains("Welcome to your restaurant!"), 10);
        Assert.Equal(1, Guide);
        Until(() => Step == 2, () => TextScreen.Tap(Mask));
        Until(() => Step == 3, () => TextScreen.Tap(Table + "/quickBuyBtn"));
        // Dragging the second bought dish onto the first performs the merge that guide 1 asks for.
        Until(() => Step == 4, () => TextScreen.Drag(GameRun.PathOf(Foods[1].node), GameRun.PathOf(Foods[0].node)));
        Until(() => Step == 5, () => TextScreen.Tap("MergeFoodWindow/MergeFoodMainNode/closeButton"));
        Until(() => Step == 6, () => TextScreen.Drag(GameRun.PathOf(Foods[0].node), Table + "/startNode"));
        Until(() => Step == 7, () => TextScreen.Tap(GameRun.PathOf(Foods[0].node)));
        Until(() => Step == 8, () => TextScreen.Tap(Mask));
        Until(() => Step == 9, () => TextScreen.Tap(GameRun.PathOf(Foods[1].node)));
        // The mask is tapped until a text input has focus, the point where the guide asks for the
        // restaurant name.
        Until(() => GRoot.inst.focus is GTextInput, () => TextScreen.Tap(Mask));
        Assert.Equal("typed Chez Bob", TextScreen.Type("Chez Bob"));
        GameRun.RunUntil(() => Guide == 0, 3);
        Assert.Equal(0, Guide);
        Assert.True(Saved(1));
        // Once guide 1 ends, control returns to the player.
        Assert.Equal(GlobalControlType.User, Global.Instance.controlType);
        Assert.Contains("userLabel (GTextField) \"Chez Bob\"", TextScreen.Tree("EducationAdapterNode/adaoterNode/mainNode/userLevelPlateNode"));
    });

    [Fact]
    public void GuideTwoEndsOnATouchAndDoesNotStartAgainAfterARestart() => GameRun.Isolated(() =>
    {
        StartWith("guide2", 2);
        string save = EngineLoop.DataPath;
        // A dish is placed on a free plate and its lid opened, the state guide 2's check looks
        // for.
        Node.unitMgr.createFoodById(1, 2, Node.unitMgr.getUnusedPlate());
        Until(() => Foods[0].foodStatus == FoodStatus.Stay, () => TextScreen.Tap(GameRun.PathOf(Foods[0].node)));
        Post("Guide2CheckNotification");
        GameRun.Wait(0.3f);
        Assert.Equal(2, Guide);
        Until(() => Guide == 0, () => TextScreen.Tap(Mask));
        Assert.True(Saved(2));

        // Restarts on the same save folder, as a new process would.
        Restart("guide2", save);
        GameRun.RunUntil(() => Node.status == GameStatus.Progress, 10);
        // The dish comes back from the save still open, so the check finds the same board, yet
        // guide 2 must not start again.
        Assert.Equal(FoodStatus.Stay, Foods[0].foodStatus);
        Post("Guide2CheckNotification");
        GameRun.Wait(0.3f);
        Assert.Equal(0, Guide);
    });

    [Fact]
    public void GuideFiveDoesNotStartWithThePlatesFullAndEndsWhenTheyFill() => GameRun.Isolated(() =>
    {
        StartWith("guide5", 5);
        // Gold high enough that quick buy can keep buying until every plate is taken.
        Node.mainData.addGold(100000, false);
        Until(() => Node.unitMgr.getPlateFull(), () => TextScreen.Tap(Table + "/quickBuyBtn"), 10);
        Post("Guide5CheckNotification");
        // With all plates full, guide 5's check starts nothing.
        Assert.Equal(0, Guide);
        // Trashing one dish frees a plate, after which the check does start guide 5.
        TextScreen.Drag(GameRun.PathOf(Foods[0].node), "EducationAdapterNode/adaoterNode/mainNode/trashBtn");
        GameRun.Wait(0.2f);
        Post("Guide5CheckNotification");
        GameRun.Wait(0.3f);
        Assert.Equal(5, Guide);
        // Filling the freed plate ends guide 5 without any tap.
        Node.unitMgr.createFoodById(1, 2, Node.unitMgr.getUnusedPlate());
        GameRun.RunUntil(() => Guide == 0, 2);
        Assert.True(Saved(5));
    });

    [Fact]
    public void GuideThreeSpeedsTheWaitersOnceDishThreeIsMade() => GameRun.Isolated(() =>
    {
        StartWith("guide3", 3);
        // Merging two dishes of id 2 makes dish 3, which starts guide 3.
        Merge(2);
        GameRun.RunUntil(() => Step == 1, 1);
        Assert.Equal(3, Guide);
        Until(() => Step == 2, () => TextScreen.Tap(Table + "/speedBtn"));
        Until(() => Step == 3, () => TextScreen.Tap("PropWindow/PropMainNode/mainNode/gemBtn"));
        Until(() => Step == 4, () => TextScreen.Tap("PropWindow/PropMainNode/closeButton"));
        Until(() => Guide == 0, () => TextScreen.Drag(GameRun.PathOf(Foods[0].node), Table + "/startNode"));
        Assert.True(Saved(3));
    });

    [Fact]
    public void GuideFourHiresAChefOnceDishFiveIsMade() => GameRun.Isolated(() =>
    {
        StartWith("guide4", 4);
        // Merges at ids 2, 3 and 4 make dish 5, which starts guide 4.
        for (int id = 2; id <= 4; id++) Merge(id);
        GameRun.RunUntil(() => Step == 1, 1);
        Assert.Equal(4, Guide);
        Until(() => Step == 2, () => TextScreen.Tap(Table + "/shopBtn"));
        Until(() => Step == 4, () => TextScreen.Tap("ShopWindow/ShopMainNode/mainNode/epocureTapBtn"));
        // Gems so that the chef's gem button can complete the purchase.
        Node.mainData.addGem(10000);
        // The chef cell has no fixed path, so its gem button is found through the shop window's
        // content pane and turned into a path.
        Until(() => Step == 5, () => TextScreen.Tap(GameRun.PathOf(((ShopUI.ShopMainNode)GRoot.inst.GetTopWindow().contentPane).mainNode.getChefCellNode().gemBtn)));
        Until(() => Step == 6, () => TextScreen.Tap("ShopWindow/ShopMainNode/closeButton"));
        Until(() => Step == 7, () => TextScreen.Tap("GastronomeWindow/GastronomeMainNode/closeButton"));
        Until(() => Guide == 0, () => TextScreen.Tap("EducationAdapterNode/adaoterNode/mainNode/worldMapBtn"));
        Assert.True(Saved(4));
    });

    [Fact]
    public void GuideSixPointsToTheWorldMapOnceTheFirstEventOpens() => GameRun.Isolated(() =>
    {
        StartWith("guide6", 6);
        // Merges at ids 1, 2 and 3 lead up to the first event, which starts guide 6.
        for (int id = 1; id <= 3; id++) Merge(id);
        GameRun.RunUntil(() => Step == 1, 1);
        Assert.Equal(6, Guide);
        Until(() => Step == 4, () => TextScreen.Tap("EducationAdapterNode/adaoterNode/mainNode/worldMapBtn"));
        Until(() => Guide == 0, () => TextScreen.Tap("EventAlertWindow/EventAlertMainNode/mainNode/okButton"));
        Assert.True(Saved(6));
    });

    [Fact]
    public void GuidesSevenAndTenShowTheRankAndTheTurntableAtLevelFour() => GameRun.Isolated(() =>
    {
        StartWith("guide7", 7, 10);
        // A large amount of experience raises the level, and CloseWindows clears the windows that
        // opens before guide 7 is checked.
        Node.mainData.addExp(100000);
        CloseWindows();
        GameRun.RunUntil(() => Step == 1, 1);
        Assert.Equal(7, Guide);
        Until(() => Guide == 0, () => TextScreen.Tap(GameRun.PathOf(Node.getRightButtonById(1))));
        // The rank window must open on its "join" page.
        Assert.Equal("join", ((RankUI.RankMainNode)GRoot.inst.GetTopWindow().contentPane).mainNode.status.selectedPage);
        // Closing the rank window lets guide 10 start.
        Until(() => Guide == 10, () => TextScreen.Tap("RankWindow/RankMainNode/closeButton"));
        Until(() => Step == 2, () => TextScreen.Tap(GameRun.PathOf(Node.getRightButtonById(4))));
        Until(() => Guide == 0, () => TextScreen.Tap("TurntableWindow/TurntableMainNode/mainNode/gemBtn"));
        Assert.True(Saved(10));
    });

    [Fact]
    public void GuideEightLeadsToTheCheapestDishWhenGoldRunsShort() => GameRun.Isolated(() =>
    {
        StartWith("guide8", 8);
        for (int id = 1; id <= 3; id++) Merge(id);
        // Every dish below id 4 is trashed, which frees plates for the purchase that follows.
        foreach (Food f in Foods.Where(f => f.foodData.id < 4)) TextScreen.Drag(GameRun.PathOf(f.node), "EducationAdapterNode/adaoterNode/mainNode/trashBtn");
        var data = Node.mainData;
        // costGold(total - x) leaves x gold, here the midpoint of the cost of dish 1 and the
        // quick-buy cost; with costs of 10 and 30, 20 is left, enough for dish 1 but not for a
        // quick buy.
        data.costGold(data.getTotalGold - (data.getFoodCostByLogic(1) + data.getFoodCostByLogic(data.currentBuyId)) / 2);
        // The quick buy fails for lack of gold, which starts guide 8.
        Until(() => Guide == 8, () => TextScreen.Tap(Table + "/quickBuyBtn"));
        Until(() => Step == 2, () => TextScreen.Tap(Table + "/shopBtn"));
        // The shop cell guide 8 points to is the one whose foodId matches
        // Guide8GuideStep2.targetFoodId.
        var cell = ((ShopUI.ShopMainNode)GRoot.inst.GetTopWindow().contentPane).mainNode.list.GetChildren()
            .Cast<ShopUI.FoodCellNode>().Single(c => c.foodId == Guide8GuideStep2.targetFoodId);
        int dishes = Foods.Count;
        Until(() => Guide == 0, () => TextScreen.Tap(GameRun.PathOf(cell.buyBtn)));
        // Buying from that cell must add exactly one dish.
        GameRun.RunUntil(() => Foods.Count > dishes, 2);
        Assert.Equal(dishes + 1, Foods.Count);
        Assert.True(Saved(8));
    });

    [Fact]
    public void GuideEightEndsWhenTheCheapestDishShowsItsGemPageAndGuideNineFollows() => GameRun.Isolated(() =>
    {
        StartWith("guide8gem", 8, 9);
        Node.mainData.addExp(150);
        CloseWindows();
        for (int id = 1; id <= 3; id++) Merge(id);
        foreach (Food f in Foods.Where(f => f.foodData.id < 4)) TextScreen.Drag(GameRun.PathOf(f.node), "EducationAdapterNode/adaoterNode/mainNode/trashBtn");
        var data = Node.mainData;
        data.costGold(data.getTotalGold - (data.getFoodCostByLogic(1) + data.getFoodCostByLogic(data.currentBuyId)) / 2);
        // At this gold, dish 1 has to show its gem-buy page, which is the case this test covers.
        Assert.True(data.CheckShowGemBuy(1));
        Until(() => Guide == 8, () => TextScreen.Tap(Table + "/quickBuyBtn"));
        // The shop is tapped until guide 8 is saved as complete.
        Until(() => Saved(8), () => TextScreen.Tap(Table + "/shopBtn"));
        CloseWindows();
        // After the windows close, guide 9 must start within 15 seconds without any action.
        GameRun.RunUntil(() => Guide == 9, 15);
        Assert.Equal(9, Guide);
    });

    [Fact]
    public void GuideNinePointsAtTheShopUntilTheFirstTouch() => GameRun.Isolated(() =>
    {
        StartWith("guide9", 9);
        Post("Guide9CheckNotification");
        GameRun.RunUntil(() => Step == 1, 1);
        Assert.Equal(9, Guide);
        // The first tap, here on the speed button, ends guide 9.
        Until(() => Guide == 0, () => TextScreen.Tap(Table + "/speedBtn"));
        Assert.True(Saved(9));
    });
}
