/*
 * Drives the game through taps on UI paths, as a player would, and checks the saved data behind
 * each extra: handbook, newspaper, visitor, speed-up, time warp and turntable. Every test runs its
 * body through GameRun.Isolated, so it gets a fresh copy of the game's static state, and then
 * starts a new kitchen on its own save. It drives the screen with Tap or TextScreen.Tap and lets
 * frames pass with Wait or RunUntil. Its asserts read EducationData both before and after.
 */
using EducationUI;
using FairyGUI;
using Xunit;

public class ExtrasTests
{
    const string Main = "EducationAdapterNode/adaoterNode/mainNode/";

    /// <summary>
    /// Read anew on each use, since every start replaces EducationNode.Instance.
    /// </summary>
    static EducationData Data => EducationNode.Instance.mainData;

    /// <summary>
    /// Waits a full second after each tap, twice GameRun's default, so windows can finish opening
    /// before the next step.
    /// </summary>
    static void Tap(string path) => GameRun.Tap(path, 1f);

    static void ReachLevel2()
    {
        // The three-second wait lets the level-up window appear before its close button is tapped.
        Data.addExp(50);
        GameRun.Wait(3);
        Tap("LevelUpWindow/LevelUpMainNode/closeButton");
        GameRun.Wait(1);
    }

    /// <summary>
    /// Finds the right-hand button whose tree text carries the given status and returns its path.
    /// In the tree, a node's key is followed by a space, so the key is read from the nearest
    /// "rightBtnNode" before the status mark up to that space.
    /// </summary>
    static string RightButton(string page)
    {
        string tree = TextScreen.Tree(Main + "rightBtnList");
        int at = tree.IndexOf("[status=" + page + "]");
        int start = tree.LastIndexOf("rightBtnNode", at);
        return Main + "rightBtnList/" + tree.Substring(start, tree.IndexOf(' ', start) - start);
    }

    [Fact]
    public void HandbookPaysEachReachedDishOnceAndFillsThePiggyBank() => GameRun.Isolated(() =>
    {
        GameRun.StartInKitchen("extras-handbook");
        Data.piggyBankData.status = PiggyBankStatus.Unlock;
        // Dish 2 reached (as a merge does in play); the piggy bank unlocked (level 3).
        Data.currentEventData.historyFoodId = 2;
        double gem = Data.getTotalGem;
        Tap(Main + "handbookBtn");
        // Item 1 of the first list is the cell for dish 2, the dish set as reached above.
        string cell = "CollectWindow/CollectMainNode/mainNode/list/CollectCommonNode[0]/listNode/list/CollectIemNode[1]";
        Tap(cell);
        // Claiming pays 2 gems to the wallet and puts 2 more in the piggy bank.
        Assert.Equal(gem + 2, Data.getTotalGem);
        Assert.Equal(2, Data.piggyBankData.gem);
        // A second tap on a claimed dish pays nothing, and the direct claim call also refuses it.
        Tap(cell);
        Assert.Equal(gem + 2, Data.getTotalGem);
        Assert.False(Data.claimFoodCollectReward(Data.currentEventData.foodKey, 2));
    });

    [Fact]
    public void ANewspaperOnAPlatePaysItsRewardOnceWhenClosed() => GameRun.Isolated(() =>
    {
        GameRun.StartInKitchen("extras-newspaper");
        // Two equal reward dishes on the board bring up the GourmetNode that the following assert
        // looks for.
        EducationNode.Instance.unitMgr.createFoodByReward(3, 4, true);
        EducationNode.Instance.unitMgr.createFoodByReward(3, 4, true);
        GameRun.Wait(2);
        string board = Main + "tableNode/cuttingBoardNode/";
        Assert.Contains("GourmetNode", TextScreen.Tree(board));
        Tap(board + "GourmetNode");
        GameRun.Wait(1);
        double gem = Data.getTotalGem;
        Tap("NewspaperWindow/NewspaperMainNode/getBtn");
        Assert.Equal(gem + 10, Data.getTotalGem);
        // Claiming the same newspaper directly after the window paid it adds nothing.
        Data.claimNewspaperReward(Data.newspaperFoodDatas[0]);
        Assert.Equal(gem + 10, Data.getTotalGem);

        // The read newspaper is then claimable once in the handbook's awards tab.
        Tap(Main + "handbookBtn");
        Tap("CollectWindow/CollectMainNode/mainNode/tabBtn2");
        string award = "CollectWindow/CollectMainNode/mainNode/list/CollectAwardsCellNode[0]";
        Tap(award);
        // Only one of the two taps pays, so the total rises by 5 over the 10 already gained.
        Tap(award);
        Assert.Equal(gem + 15, Data.getTotalGem);
    });

    [Fact]
    public void AVisitorGivesGoldPlatesThroughTheInterstitialAndLeaves() => GameRun.Isolated(() =>
    {
        GameRun.StartInKitchen("extras-gourmet");
        // The visitor system unlocks at level 2 and the first visitor comes at once.
        ReachLevel2();
        string board = Main + "tableNode/cuttingBoardNode/";
        Tap(board + "GourmetNode");
        GameRun.Wait(1);
        // Tapped without GameRun.Tap's check and wait, because the interstitial must be caught
        // while it opens.
        TextScreen.Tap("GastronomeWindow/GastronomeMainNode/mainNode/getBtn");
        GameRun.RunUntil(() => TextScreen.Tree("InterstitialWindow").StartsWith("Interstitial"), 2);
        Assert.StartsWith("InterstitialWindow", TextScreen.Tree("InterstitialWindow"));
        GameRun.Wait(3);
        // Exactly one dish with visitor as its source and the highest id must come through, and no
        // gold-plate fill may stay on any plate.
        Assert.Single(Data.getFoodDatas(), f => f.source == (int)FoodSource.Gourmet && f.id == Data.currentMaxId);
        Assert.DoesNotContain(EducationNode.Instance.unitMgr.plates, p => ((Plate)p).fillType == PlateFillType.Gourmet);
        Assert.DoesNotContain("InterstitialWindow", TextScreen.Tree(""));
    });

    [Fact]
    public void SpeedUpBuysWaiterTimeWithGemsOrAnAdUpToItsCap() => GameRun.Isolated(() =>
    {
        GameRun.StartInKitchen("extras-speedup");
        double gem = Data.getTotalGem;
        Tap(Main + "tableNode/speedBtn");
        Tap("PropWindow/PropMainNode/mainNode/gemBtn");
        // The first gem purchase costs the first entry of the speed-up config's cost list.
        Assert.Equal(gem - DataHandler<SpeedupDataHandler>.Instance.speedupConfig.costList[0].Count, Data.getTotalGem);
        Tap("PropWindow/PropMainNode/mainNode/adBtn");
        Assert.InRange(Data.speedupDelay, 55, 60);
        TextScreen.Tap("PropWindow/PropMainNode/fullScreenCloseButton");
        GameRun.RunUntil(() => TextScreen.Tree("InterstitialWindow").StartsWith("Interstitial"), 2);
        // The interstitial shown after closing the prop window carries status=prop.
        Assert.Contains("status=prop", TextScreen.Tree("InterstitialWindow"));
        float left = Data.speedupDelay;
        GameRun.Wait(2);
        Assert.DoesNotContain("InterstitialWindow", TextScreen.Tree(""));
        // Two seconds of play take between one and three seconds off the waiter time, so the timer
        // keeps running while the window is closed.
        Assert.InRange(Data.speedupDelay, left - 3, left - 1);
        Assert.Contains("timeLabel (GTextField) \"00:5", TextScreen.Tree(Main + "tableNode/speedBtn"));
        Data.addSpeedupByTime(4000);
        // Adding 4000 seconds stops at the 3600-second cap.
        Assert.Equal(3600, Data.speedupDelay, 1);
    });

    [Fact]
    public void TimeWarpSellsInstantGoldAndCashesStoredPropsOnce() => GameRun.Isolated(() =>
    {
        GameRun.StartInKitchen("extras-timeprop");
        ReachLevel2();
        EducationNode.Instance.unitMgr.createFoodByReward(2, 4, true);
        Tap(RightButton("timeProp"));
        // An instant purchase is worth one hour (3600 s) of the current output. The checks allow
        // up to 10% above that.
        double gem = Data.getTotalGem, gold = Data.getTotalGold, pay = 3600 * Data.getTimePropFoodOutput();
        Assert.True(pay > 0);
        Tap("TimePropWindow/TimePropMainNode/mainNode/list/TimePropCellNode[0]/buyBtn");
        Tap("TimePropAlertWindow/TimePropAlertMainNode/mainNode/okBtn");
        Assert.Equal(gem - 10, Data.getTotalGem);
        Assert.InRange(Data.getTotalGold, gold + pay, gold + pay * 1.1);

        // Two stored props (as a bought pack leaves them) come through ResourceGetWindow once the popups close.
        DataHandler<TimePropDataHandler>.Instance.addTimeProp(1, 2);
        GameRun.Wait(3);
        // Escape closes the open popup, so the queued ResourceGetWindow can show.
        UnityEngine.EngineLoop.PressKey(UnityEngine.KeyCode.Escape);
        GameRun.Wait(1);
        gold = Data.getTotalGold;
        Tap("ResourceGetWindow/ResourceGetMainNode/mainNode/getBtn");
        Assert.InRange(Data.getTotalGold, gold + 2 * pay, gold + 2 * pay * 1.1);
        // After cashing, no stored time props are left at all.
        Assert.Null(Data.getTimePropObjectKeyCounts());
        Assert.DoesNotContain("ResourceGetWindow", TextScreen.Tree(""));
    });

    [Fact]
    public void TurntableSpinsWithGemsOrAnAdAndPaysThroughResourceGet() => GameRun.Isolated(() =>
    {
        GameRun.StartInKitchen("extras-turntable");
        Data.addExp(350);
        GameRun.Wait(3);
        while (TextScreen.Tree("LevelUpWindow").StartsWith("LevelUpWindow")) Tap("LevelUpWindow/LevelUpMainNode/closeButton");
        GameRun.Wait(1);
        Tap(RightButton("turntable"));
        string wheel = "TurntableWindow/TurntableMainNode/mainNode/";
        double gem = Data.getTotalGem;
        // A window with an opaque background stays shown under the translucent prize window.
        ((IPopupWindow)GRoot.inst.GetTopWindow()).HasBackgroundAlphaChannel = false;
        // The first spins follow the config's sequence: dishes (3), then gems (1).
        TextScreen.Tap(wheel + "gemBtn");
        GameRun.RunUntil(() => GRoot.inst.GetTopWindow() is ResourceGetWindow prize && prize.OnShowWindow, 10);
        // The gem spin costs 10 gems. The wheel must still be in the tree under the prize window.
        Assert.Equal(gem - 10, Data.getTotalGem);
        Assert.Contains("TurntableMainNode", TextScreen.Tree("TurntableWindow"));
        Tap("ResourceGetWindow/ResourceGetMainNode/mainNode/getBtn");
        TextScreen.Tap(wheel + "adBtn");
        GameRun.RunUntil(() => TextScreen.Tree("ResourceGetWindow").StartsWith("ResourceGetWindow"), 10);
        Tap("ResourceGetWindow/ResourceGetMainNode/mainNode/getBtn");
        // The ad spin's gem prize makes up the 10 gems spent, so the total is back where it
        // started.
        Assert.Equal(gem, Data.getTotalGem);
        Assert.Equal(2, Data.turntableData.currentCount);
        Assert.Equal(2, Data.turntableData.rewardSequenceIndex);
        Assert.Contains("adsCountLabel (GTextField) \"(2/5)\"", TextScreen.Tree(wheel));
        // The refresh timer is about an hour and started with the first spin.
        Assert.InRange(Data.turntableData.refreshRemainTime, 3500, 3600);
        // The spin that spends the last count, and a gem spin at none, still move the order on.
        foreach (string button in new[] { "adBtn", "adBtn", "gemBtn" })
        {
            TextScreen.Tap(wheel + button);
            GameRun.RunUntil(() => TextScreen.Tree("ResourceGetWindow").StartsWith("ResourceGetWindow"), 10);
            Tap("ResourceGetWindow/ResourceGetMainNode/mainNode/getBtn");
        }
        Assert.Equal(0, Data.turntableData.currentCount);
        // Two entries of the random sequence have been used up by the five spins.
        Assert.Equal(Data.turntableData.config.rewardRandomList.Count - 2, Data.turntableData.rewardRandomSequence.Count);

        // Closing the wheel lets the queued dish come through its interstitial.
        Tap("TurntableWindow/TurntableMainNode/fullScreenCloseButton");
        GameRun.Wait(3);
        // Source 4 marks the dish won from the wheel, added with the highest id.
        Assert.Contains(Data.getFoodDatas(), f => f.id == Data.currentMaxId && f.source == 4);
    });
}
