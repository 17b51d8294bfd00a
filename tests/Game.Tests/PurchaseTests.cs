/*
 * Drives the shop, subscription, gift pack, remove-ads, piggy bank and settings flows through taps
 * on the UI tree and checks gems, perks and windows afterwards. Play starts a game, waits for the
 * IAP products, switches StandInStore to pay and PayServerStandIn to accept receipts, runs the
 * body and switches both back. Tap retries until the tap lands. LeaveAndComeBack counts as one
 * resume, and the daily VIP and boost offer checks are driven by these resumes. NotificationCenter
 * registrations count or collect purchase results.
 */
using System;
using System.Linq;
using EducationUI;
using FairyGUI;
using GameLib.NotificationCenter;
using GamePurchasing;
using PayServer;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests
{
    const string Main = "EducationAdapterNode/adaoterNode/mainNode/";

    static EducationData Data => EducationNode.Instance.mainData;

    /// <summary>
    /// Wraps a purchase test: paid purchases and accepted receipts are on only while run executes,
    /// and the finally turns them off and stops the server even when an assertion fails.
    /// </summary>
    static void Play(string name, Action run)
    {
        GameRun.Start(name);
        // Purchases need loaded products, so no buy tap is made before GetProducts returns a list.
        GameRun.RunUntil(() => IAPManager.Instance.GetProducts() != null, 10);
        StandInStore.PurchasesPaid = true;
        PayServerStandIn.AcceptReceipts = true;
        PayServerStandIn.Start(CommonConfig.ServerUrl);
        try { run(); }
        finally
        {
            StandInStore.PurchasesPaid = false;
            PayServerStandIn.AcceptReceipts = false;
            PayServerStandIn.Stop();
        }
    }

    /// <summary>
    /// Retries the tap for up to 5 seconds while a window is still opening, then requires the exact
    /// echo "tapped " + path.
    /// </summary>
    static void Tap(string path)
    {
        string said = null;
        GameRun.RunUntil(() => (said = TextScreen.Tap(path)).StartsWith("tapped"), 5);
        Assert.Equal("tapped " + path, said);
    }

    /// <summary>
    /// Sums the Count of every entry in reward list id whose Key matches; two gem entries of 50
    /// give 100.
    /// </summary>
    static double Reward(int id, string key = "resourceGem") =>
        ConfigHandler<RewardDataHandler>.Instance.GetRewardList(id).Where(k => k.Key == key).Sum(k => k.Count);

    /// <summary>
    /// A window counts as shown when the full tree has a line with two spaces of indent before its
    /// name.
    /// </summary>
    static bool Shown(string window) => TextScreen.Tree("").Contains("\n  " + window);

    [Fact]
    public void SubscriptionPerksEndAtItsExpiry() => GameRun.Isolated(() =>
    {
        Play("purchase-sub", () =>
        {
            var chef = Data.chefDataList.First(c => c.Config.type == ChefType.Subscription);
            int plates = Data.currentPlateCount;
            // The plate button opens BoostWindow, whose buy button starts the subscription.
            Tap(Main + "tableNode/cuttingBoardNode/plateAddBtn");
            Tap("BoostWindow/BoostMainNode/buyBtn");
            GameRun.RunUntil(() => Data.subscriptionIsActive, 10);
            GameRun.Wait(0.5f);
            // An active subscription adds two plates.
            Assert.Equal(plates + 2, Data.currentPlateCount);
            // The perks while active: one circle, speed-up rate 1.5, offline rate 2, one chef and
            // 14400 more offline time.
            Assert.Equal((1, 1.5f, 2f, 1, 14400), (Data.subscriptionCircleCount, Data.subscriptionSpeedupRate, Data.subscriptionOfflineRate, Data.subscriptionChefCount, Data.subscriptionOfflineMaxTimeAddition));
            Assert.Equal(ChefStatus.Unlock, chef.status);
            // Once subscribed, the buy button is shown as untouchable with status 1.
            Assert.Contains("untouchable [status=1]", TextScreen.Tree("BoostWindow/BoostMainNode/buyBtn"));

            // Expiry one second ahead; the 1.5 s wait passes it.
            Data.updateSubscriptionExpireTime(NTPManger.Instance.doubleTime + 1);
            GameRun.Wait(1.5f);
            Assert.False(Data.subscriptionIsActive);
            Assert.Equal(plates, Data.currentPlateCount);
            // After expiry every perk falls back to its neutral value and the extra plates are
            // taken away.
            Assert.Equal((0, 1f, 1f, 0, 0), (Data.subscriptionCircleCount, Data.subscriptionSpeedupRate, Data.subscriptionOfflineRate, Data.subscriptionChefCount, Data.subscriptionOfflineMaxTimeAddition));
            Assert.Equal(ChefStatus.Unlocking, chef.status);
            // The stored expiry time is cleared to 0.
            Assert.Equal(0, DataHandler<SubscriptionDataHandler>.Instance.expiredTime);
        });
    });

    [Fact]
    public void AClosedGemShopLeavesADeclinedPurchaseOneAlert() => GameRun.Isolated(() =>
    {
        // Play is not used, so purchases are not paid and the buy is declined.
        GameRun.Start("purchase-closed");
        GameRun.RunUntil(() => IAPManager.Instance.GetProducts() != null, 10);
        double gems = Data.getTotalGem;
        Tap(Main + "gemResourceNode/addBtn");
        GameRun.Wait(1);
        // The shop is closed and opened again, so the check below shows that the reopening does
        // not pile up alerts.
        Tap("ShopProductWindow/ShopProductMainNode/closeButton");
        GameRun.Wait(1);
        Tap(Main + "gemResourceNode/addBtn");
        GameRun.Wait(1);
        Assert.Contains("priceLabel (GTextField) \"$0.99\"", TextScreen.Tree("ShopProductWindow/ShopProductMainNode/list/ShopProductNode/list/ShopProductCellNode[0]"));
        Tap("ShopProductWindow/ShopProductMainNode/list/ShopProductNode/list/ShopProductCellNode[0]");
        GameRun.Wait(2);
        // Exactly one top-level SimpleAlertWindow line in the full tree.
        Assert.Single(TextScreen.Tree("").Split('\n'), line => line.StartsWith("  SimpleAlertWindow"));
        Assert.Equal(gems, Data.getTotalGem);
    });

    /// <summary>
    /// One trip to the background and back: focus off, pause, unpause, focus on, then 0.2 s for the
    /// resume handling.
    /// </summary>
    static void LeaveAndComeBack()
    {
        EngineLoop.SetFocus(false);
        EngineLoop.SetPause(true);
        EngineLoop.SetPause(false);
        EngineLoop.SetFocus(true);
        GameRun.Wait(0.2f);
    }

    /// <summary>
    /// Taps the get button on ResourceGetWindow and expects the gems of rewardId to be added.
    /// </summary>
    static void ClaimVipGems(int rewardId)
    {
        double gems = Data.getTotalGem;
        Tap("ResourceGetWindow/ResourceGetMainNode/mainNode/getBtn");
        GameRun.Wait(1);
        Assert.Equal(gems + Reward(rewardId), Data.getTotalGem);
    }

    [Fact]
    public void DailyVipGemsComeOncePerLocalDay() => GameRun.Isolated(() =>
    {
        GameRun.Start("purchase-vip");
        GameRun.Wait(3);
        // A subscription that lasts three days makes the daily VIP gems due.
        Data.updateSubscriptionExpireTime(NTPManger.Instance.doubleTime + 3 * 86400);
        LeaveAndComeBack();
        LeaveAndComeBack();
        // The first day pays RewardId1.
        ClaimVipGems(Data.subscriptionConfig.RewardId1);

        LeaveAndComeBack();
        LeaveAndComeBack();
        // Two more resumes on the same day bring no claim window.
        Assert.False(Shown("ResourceGetWindow"));

        // Moving the last claim back one day (86400 s) makes the next day's gems due; that day
        // pays RewardId2.
        DataHandler<SubscriptionDataHandler>.Instance.lastClaimGemTime -= 86400;
        LeaveAndComeBack();
        LeaveAndComeBack();
        ClaimVipGems(Data.subscriptionConfig.RewardId2);
    });

    [Fact]
    public void BoostOfferShowsFromLevelSevenOnTheSecondCheckOnceADay() => GameRun.Isolated(() =>
    {
        GameRun.Start("purchase-offer");
        GameRun.Wait(3);
        LeaveAndComeBack();
        LeaveAndComeBack();
        // Below level 7 the resumes bring no boost offer.
        Assert.False(Shown("BoostWindow"));

        // Sets the user level to 7 directly through ReloadData.
        Data.userData.ReloadData(new System.Collections.Generic.Dictionary<string, object> { { "level", 7 } });
        LeaveAndComeBack();
        LeaveAndComeBack();
        LeaveAndComeBack();
        // After three resumes at level 7 the offer is shown.
        Assert.True(Shown("BoostWindow"));
        var sub = DataHandler<SubscriptionDataHandler>.Instance;
        double shownAt = sub.lastPopupBoostWindowTime;
        LeaveAndComeBack();
        LeaveAndComeBack();
        // Later resumes on the same day leave the shown time alone and the check count at 0.
        Assert.Equal((shownAt, 0), (sub.lastPopupBoostWindowTime, sub.checkPopupBoostWindowCount));

        // Moving the shown time back one day lets a later resume show the offer again, which moves
        // the time forward.
        sub.lastPopupBoostWindowTime -= 86400;
        LeaveAndComeBack();
        LeaveAndComeBack();
        Assert.True(sub.lastPopupBoostWindowTime > shownAt);
    });

    [Fact]
    public void GiftPackIsGrantedOnceUpToItsLimit() => GameRun.Isolated(() =>
    {
        Play("purchase-pack", () =>
        {
            var granted = new System.Collections.Generic.List<ShopProductConfig>();
            var owner = new object();
            // Collects the ShopProductConfig payload of every BuyProductResult post.
            NotificationCenter.Default.Register("BuyProductResult", owner, msg => granted.Add((ShopProductConfig)msg.UserInfo));
            double gems = Data.getTotalGem;
            Tap(Main + "gemResourceNode/addBtn");
            Assert.Contains("+30%OFF", TextScreen.Tree("ShopProductWindow/ShopProductMainNode/list/ShopProductPackNode/buyBtn"));
            Tap("ShopProductWindow/ShopProductMainNode/list/ShopProductPackNode/buyBtn");
            GameRun.RunUntil(() => Shown("SimpleAlertWindow"), 10);
            GameRun.Wait(1);
            // Unregistered before the asserts so that later posts don't reach the list.
            NotificationCenter.Default.RemoveRegister("BuyProductResult", owner, null);
            // Exactly one grant, and it is a giftPack.
            Assert.Equal("giftPack", Assert.Single(granted).Type);
            Assert.Contains("THANK YOU", TextScreen.Tree("SimpleAlertWindow"));
            Assert.Equal(gems + Reward(granted[0].RewardId), Data.getTotalGem);
            Assert.Equal(1, granted[0].LimitCount);
            // With its limit of 1 reached, the pack row is gone from the shop.
            Assert.DoesNotContain("ShopProductPackNode", TextScreen.Tree("ShopProductWindow"));
        });
    });

    [Fact]
    public void RemoveAdsPurchaseThanksOnceAndGrantsNothingElse() => GameRun.Isolated(() =>
    {
        Play("purchase-ads", () =>
        {
            double gems = Data.getTotalGem;
            // The window is opened directly, with no button path to it.
            new RemoveAdsWindow().Show();
            Tap("RemoveAdsWindow/RemoveAdsMainNode/mainNode/buyBtn");
            GameRun.RunUntil(() => Shown("SimpleAlertWindow"), 10);
            GameRun.Wait(1);
            Assert.False(Shown("RemoveAdsWindow"));
            Assert.Contains("THANK YOU", TextScreen.Tree("SimpleAlertWindow"));
            // The thank-you is the only effect: no gems are added.
            Assert.Equal(gems, Data.getTotalGem);
        });
    });

    [Fact]
    public void PiggyBankPaysOutOnceAndEmpties() => GameRun.Isolated(() =>
    {
        Play("purchase-piggy", () =>
        {
            var bank = Data.piggyBankData;
            // Forces the bank unlocked and full so that buying pays out maxGem.
            bank.status = PiggyBankStatus.Unlock;
            bank.gem = bank.config.maxGem;
            double gems = Data.getTotalGem;
            // The button stays above windows opened after it (its sortingOrder), so a second handbook leaves it tappable.
            Tap(Main + "handbookBtn");
            GameRun.Wait(1);
            // The first handbook window is closed before the second one is opened.
            Tap("CollectWindow/CollectMainNode/closeButton");
            GameRun.Wait(1);
            Tap(Main + "handbookBtn");
            Tap("CollectGoldPigButton");
            Tap("PiggyBankWindow/GoldPigMainNode/mainNode/buyBtn");
            GameRun.RunUntil(() => Shown("SimpleAlertWindow"), 10);
            GameRun.Wait(1);
            Assert.Equal(gems + bank.config.maxGem, Data.getTotalGem);
            // After paying out, the bank is emptied to 0 gems and marked PaidOff.
            Assert.Equal((0, PiggyBankStatus.PaidOff), (bank.gem, bank.status));

            new PiggyBankWindow().Show();
            Tap("PiggyBankWindow/GoldPigMainNode/mainNode/buyBtn");
            GameRun.Wait(2);
            // A second buy on a paid-off bank adds nothing.
            Assert.Equal(gems + bank.config.maxGem, Data.getTotalGem);
        });
    });

    [Fact]
    public void AReceiptTheServerRefusesGrantsNothing() => GameRun.Isolated(() =>
    {
        Play("purchase-refused", () =>
        {
            // The store still pays, but the server refuses the receipt.
            PayServerStandIn.AcceptReceipts = false;
            int answers = 0, granted = 0;
            var owner = new object();
            NotificationCenter.Default.Register("PurchaseResult", owner, msg => answers++);
            NotificationCenter.Default.Register("BuyProductResult", owner, msg => granted++);
            double gems = Data.getTotalGem;
            Tap(Main + "gemResourceNode/addBtn");
            Tap("ShopProductWindow/ShopProductMainNode/list/ShopProductNode/list/ShopProductCellNode[0]");
            GameRun.RunUntil(() => answers > 0, 10);
            GameRun.Wait(0.5f);
            // Removes both handlers registered with owner.
            NotificationCenter.Default.RemoveRegister(owner);
            // One purchase answer, and no grant came from it.
            Assert.Equal((1, 0), (answers, granted));
            Assert.Equal(gems, Data.getTotalGem);
        });
    });

    [Fact]
    public void RestoreFindsNothingAndCancelOpensTheStorePage() => GameRun.Isolated(() =>
    {
        GameRun.Start("purchase-settings");
        Tap(Main + "settingBtn");
        // Restoring with no subscription shows the unsubscribed tip.
        Tap("SettingWindow/SettingMainNode/mainNode/restireBtn");
        GameRun.Wait(0.5f);
        Assert.Contains(Common.LocalizedStringForKey("unsubscribedtips"), TextScreen.Tree("SimpleAlertWindow"));
        Assert.False(Data.subscriptionIsActive);
        Tap("SimpleAlertWindow/AlertNode/contentNode/confirmButton");

        // Console output is captured around the cancel tap, because the URL that opens is only
        // printed; the finally puts the old writer back.
        var printed = new System.IO.StringWriter();
        var console = Console.Out;
        Console.SetOut(printed);
        try { Tap("SettingWindow/SettingMainNode/mainNode/cancelSubscriptionBtn"); }
        finally { Console.SetOut(console); }
        Assert.Contains("[OpenURL] itms-apps://apps.apple.com/account/subscriptions", printed.ToString());
    });
}
