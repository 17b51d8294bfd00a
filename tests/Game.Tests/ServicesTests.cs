using System;
using System.IO;
using System.Linq;
using cn.bmob.api;
using GameLib.NotificationCenter;
using GamePurchasing;
using PayServer;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class ServicesTests
{
    [Fact]
    public void PurchaseGrantsOnlyWhenPaidAndAcceptedAndThenOnce() => GameRun.Isolated(() =>
    {
        GameRun.Start("services-iap");
        GameRun.RunUntil(() => IAPManager.Instance.GetProducts() != null, 10);
        Assert.NotNull(IAPManager.Instance.GetProducts());

        EducationUI.EducationNode.Instance.shopProductEvent();
        var education = EducationUI.EducationNode.Instance.mainData;
        double gems = education.getTotalGem;
        double reward = ConfigHandler<RewardDataHandler>.Instance.GetRewardList(61).Where(k => k.Key == "resourceGem").Sum(k => k.Count);
        int granted = 0, failed = 0;
        var owner = new object();
        NotificationCenter.Default.Register("BuyProductResult", owner, msg => granted++);
        NotificationCenter.Default.Register("PurchaseFailed", owner, msg => failed++);
        try
        {
            Assert.True(IAPManager.Instance.PurchaseProduct("cooking.gem1"));
            GameRun.RunUntil(() => failed > 0, 5);
            Assert.Equal(1, failed);
            Assert.Equal(0, granted);
            Assert.Equal(gems, education.getTotalGem);

            StandInStore.PurchasesPaid = true;
            PayServerStandIn.AcceptReceipts = true;
            PayServerStandIn.Start(CommonConfig.ServerUrl);
            Assert.True(IAPManager.Instance.PurchaseProduct("cooking.gem1"));
            GameRun.RunUntil(() => granted > 0, 10);
            GameRun.RunUntil(() => false, 1);
            Assert.Equal(1, granted);
            Assert.Equal(gems + reward, education.getTotalGem);
        }
        finally
        {
            StandInStore.PurchasesPaid = false;
            PayServerStandIn.AcceptReceipts = false;
            PayServerStandIn.Stop();
            NotificationCenter.Default.RemoveRegister("BuyProductResult", owner, null);
            NotificationCenter.Default.RemoveRegister("PurchaseFailed", owner, null);
        }
    });

    [Fact]
    public void RankRowsComeBackForTheKeyHighestCountFirst() => GameRun.Isolated(() =>
    {
        EngineLoop.Reset();
        EngineLoop.DataPath = GameRun.NewSave("services-bmob");
        var bmob = new GameObject("Bmob").AddComponent<BmobUnity>();
        string objectId = null;
        foreach (var (user, count, key) in new[] { ("a", 5.0, "week1"), ("b", 50.0, "week1"), ("c", 0.0, "week1"), ("d", 99.0, "week0") })
            bmob.Create("Rank", new BmobRank { userId = user, restaurantName = user + "'s", count = count, rankKey = key }, (resp, e) => { if (user == "a") objectId = resp.objectId; });
        EngineLoop.RunFrame();
        bmob.Update("Rank", objectId, new BmobRank { userId = "a", restaurantName = "a's", count = 70.0, rankKey = "week1" }, (resp, e) => Assert.Null(e));
        EngineLoop.RunFrame();

        var rank = new BmobRankObject();
        rank.initRank();
        string[] order = null;
        rank.rankChangeEvent += list => order = list.Keys.ToArray();
        rank.startRank("week1");
        GameRun.RunUntil(() => order != null, 2);
        Assert.Equal(new[] { "a", "b" }, order);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "bmob.json")));
    });
}
