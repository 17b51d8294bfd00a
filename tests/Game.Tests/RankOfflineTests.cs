/*
 * Checks the weekly gold rank and the offline reward. The rank test writes rows into the "Rank"
 * table through the BmobUnity component on the "Bmob" object, restarts on the same save and reads
 * the order and own place from the rank window. The offline test makes a dish produce, moves the
 * last offline time back past the 7200-second cap and hosts a second run on the save, whose script
 * reads labels and taps the double button. Quit leaves the app without resuming, so the next start
 * comes from the save.
 */
using System.Collections.Generic;
using System.Linq;
using cn.bmob.api;
using cn.bmob.v3;
using EducationUI;
using FairyGUI;
using UnityEngine;
using Xunit;

public class RankOfflineTests
{
    static EducationData Data => EducationNode.Instance.mainData;

    /// <summary>
    /// Runs the query on the "Rank" table; rows is set in the callback and stays null until it
    /// runs, for up to 1 second.
    /// </summary>
    static List<BmobRank> Rows(BmobQuery query)
    {
        List<BmobRank> rows = null;
        GameObject.Find("Bmob").GetComponent<BmobUnity>().Find<BmobRank>("Rank", query, (resp, e) => rows = resp.results);
        GameRun.RunUntil(() => rows != null, 1);
        return rows;
    }

    static void Quit()
    {
        EngineLoop.SetFocus(false);
        EngineLoop.SetPause(true);
    }

    [Fact]
    public void RankWindowListsTheWeekRowsByGoldWithTheOwnPlace() => GameRun.Isolated(() =>
    {
        string save = GameRun.NewSave("rank");
        GameRun.Start("rank", save);
        string userId = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;
        DataHandler<UserBaseDataHandler>.Instance.UpdateRestaurantName("mine");
        // After these 300 gold are added, the own row reports 500.
        Data.addGold(300);
        var query = new BmobQuery().WhereEqualTo("userId", userId);
        GameRun.RunUntil(() => Rows(query).Count > 0, 8);
        BmobRank own = Rows(query).Single();
        Assert.Equal(500, own.count.Get());

        var bmob = GameObject.Find("Bmob").GetComponent<BmobUnity>();
        // Three rows with the player's rankKey join the same weekly board: 900 and 700 above the
        // own 500, and 300 below it.
        foreach (var (user, count) in new[] { ("a", 900.0), ("b", 700.0), ("c", 300.0) })
            bmob.Create("Rank", new BmobRank { userId = user, restaurantName = user + "'s", count = count, rankKey = own.rankKey }, (resp, e) => { });
        GameRun.Wait(0.1f);
        Quit();

        GameRun.Start("rank", save);
        // After the restart the board holds four rows, and the own place is 3, behind 900 and 700.
        GameRun.RunUntil(() => Global.Instance.getRankList(RankControllerType.Week).Count == 4, 3);
        Assert.Equal(3, Global.Instance.getSelfRank(RankControllerType.Week));
        new RankWindow().Show();
        GameRun.Wait(0.5f);
        string joined = TextScreen.Tree("RankWindow/RankMainNode/mainNode/joinedNode");
        var names = joined.Split('\n').Where(l => l.Contains("userName")).Select(l => l.Split('"')[1]).ToArray();
        // Names by gold: a's 900, b's 700, mine 500, c's 300; the last "mine" is the own-place
        // row.
        Assert.Equal(new[] { "a's", "b's", "mine", "c's", "mine" }, names);
        Assert.Contains("titleLabel (GTextField) \"3\"", TextScreen.Tree("RankWindow/RankMainNode/mainNode/joinedNode/mySelfRankNode"));
        Assert.Contains("End in: ", joined);
    });

    [Fact]
    public void OfflineRewardCreditsTheCappedAbsenceAndTheAdDoublesIt() => GameRun.Isolated(() =>
    {
        string save = GameRun.NewSave("offline");
        GameRun.Start("offline", save);
        GameRun.RunUntil(() => EducationNode.Instance.status == GameStatus.Progress, 10);
        // Buys dish 1 and sets it producing, then saves the food module so the hosted run sees it.
        Assert.Equal(ServerErrorCode.NO_ERROR, EducationNode.Instance.buyFood(1));
        Data.getFoodDatas().First().status = FoodStatus.Circle;
        ConfigHandler<ModuleManager>.Instance.moduleDatas["food"].SaveCacheData();
        double perSecond = Data.getAllFoodOutputByLogic(false);
        Assert.True(perSecond > 0);
        // Absences are capped at 7200 seconds.
        Assert.Equal(7200, Data.offlineMaxTime);
        Quit();
        // 20000 seconds back is past the cap, so the reward must use 7200.
        Data.currentEventData.lastOfflineTime -= 20000;
        DataHandler<EventDataHandler>.Instance.SaveCacheData();
        GameRun.Wait(0.1f);

        const string board = "EducationAdapterNode/adaoterNode/mainNode/userLevelPlateNode/userLevelNode/userBoardNode/totalGoldLabel";
        // Script for the hosted run: read the count label and the gold board, tap double, then
        // check that the window closed and read the board again.
        string said = GameRun.Host(save, "wait 5", "tree OfflineRewardWindow/OfflineRewardMainNode/mainNode/countLabel", "tree " + board,
            "tap OfflineRewardWindow/OfflineRewardMainNode/mainNode/doubleBtn", "wait 1", "tree OfflineRewardWindow", "tree " + board);
        // The quoted text of each GTextField line: [0] count label, [1] board before, [2] board
        // after.
        var labels = said.Split('\n').Where(l => l.Contains("(GTextField)")).Select(l => l.Split('"')[1]).ToArray();
        // Worked example: 2 gold per second gives 14400, times the chef offline addition.
        double reward = perSecond * 7200 * Data.chefOfflineAddition;
        // The count label shows the capped amount without the chef addition.
        Assert.Equal("$ " + (perSecond * 7200).toMPString(), labels[0]);
        Assert.Contains("[Ad] showing", said);
        Assert.Contains("error: no object at OfflineRewardWindow", said);
        // Substring(2) strips "$ "; the board must rise by twice the reward after the ad.
        Assert.Equal("$ " + (double.Parse(labels[1].Substring(2)) + reward * 2).toMPString(), labels[2]);
    });
}
