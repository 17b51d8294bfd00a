/*
 * Exercises the kitchen shop through its UI. Each test runs inside GameRun.Isolated, opens the
 * shop from the kitchen table with OpenShop, and taps nodes by their tree path through GameRun or
 * TextScreen. It then checks both the shared game data read through Data and the rendered tree
 * text. The cases cover gold purchases until the plates fill, the dish list surviving a chef
 * unlock, a gem upgrade on full plates, hiring a chef with gems, and the chef selection limit.
 */
using System.Linq;
using EducationUI;
using FairyGUI;
using Xunit;

public class ShopTests
{
    const string Main = "EducationAdapterNode/adaoterNode/mainNode/";
    const string List = "ShopWindow/ShopMainNode/mainNode/list/";

    /// <summary>
    /// Expression-bodied, so it re-reads EducationNode.Instance on every access instead of holding
    /// an earlier instance.
    /// </summary>
    static EducationData Data => EducationNode.Instance.mainData;

    /// <summary>
    /// chefTab switches from the default food list to the chef list, which the tests that tap
    /// ChefCellNode entries need.
    /// </summary>
    static void OpenShop(bool chefTab)
    {
        GameRun.StartInKitchen("shop");
        GameRun.Tap(Main + "tableNode/shopBtn");
        if (chefTab) TextScreen.Tap("ShopWindow/ShopMainNode/mainNode/epocureTapBtn");
    }

    /// <summary>
    /// Counts plates whose fill type is not None; the cast throws if an entry in plates is not a
    /// Plate.
    /// </summary>
    static int Dishes() => EducationNode.Instance.unitMgr.plates.Count(p => ((Plate)p).fillType != PlateFillType.None);

    [Fact]
    public void BuyingADishByGoldPutsItOnAPlateUntilThePlatesAreFull() => GameRun.Isolated(() =>
    {
        OpenShop(false);
        double gold = Data.getTotalGold;
        int dishes = Dishes();
        // Read before the tap so the gold check uses the price of this purchase.
        double price = Data.getFoodCostByLogic(1);
        Assert.StartsWith("tapped", TextScreen.Tap(List + "FoodCellNode[0]/buyBtn"));
        Assert.Equal(dishes + 1, Dishes());
        Assert.Equal(gold - price, Data.getTotalGold);

        // Buys at most ten more dishes and stops early once the plates are full, so the loop ends
        // even if they never fill.
        for (int i = 0; i < 10 && !EducationNode.Instance.unitMgr.getPlateFull(); i++) TextScreen.Tap(List + "FoodCellNode[0]/buyBtn");
        gold = Data.getTotalGold;
        dishes = Dishes();
        // With the plates full, this tap must neither add a dish nor charge gold.
        TextScreen.Tap(List + "FoodCellNode[0]/buyBtn");
        Assert.Equal(dishes, Dishes());
        Assert.Equal(gold, Data.getTotalGold);
    });

    [Fact]
    public void AChefUnlockedWhileTheFoodTabShowsLeavesTheDishList() => GameRun.Isolated(() =>
    {
        OpenShop(false);
        string dishes = TextScreen.Tree("ShopWindow/ShopMainNode/mainNode/list");
        // Unlocks the second chef in data while the food tab is showing; the wait gives any UI
        // refresh time to run before the list is compared again.
        Data.unlockChef(Data.chefDataList[1]);
        GameRun.Wait(0.2f);
        Assert.Equal(dishes, TextScreen.Tree("ShopWindow/ShopMainNode/mainNode/list"));
    });

    [Fact]
    public void AGemUpgradeThatFindsThePlatesFullKeepsTheGems() => GameRun.Isolated(() =>
    {
        OpenShop(false);
        DataHandler<UnlockSystemDataHandler>.Instance.checkUnlockSystemByLevel(3);
        // The first dish bought sets the upgrades on offer; the second buy offers one.
        GameRun.Tap(List + "FoodCellNode[0]/buyBtn");
        GameRun.Tap(List + "FoodCellNode[0]/buyBtn");
        while (!EducationNode.Instance.unitMgr.getPlateFull()) EducationNode.Instance.adBuyFood(1);
        // Adds 100 gems so the balance is not zero before the tap; the gem total must stay
        // unchanged and the window must show status 0.
        Data.addGem(100);
        double gems = Data.getTotalGem;
        GameRun.Tap("AdUpgradeFoodWindow/AdUpgradeFoodMainNode/gemBtn");
        Assert.Equal(gems, Data.getTotalGem);
        Assert.Contains("AdUpgradeFoodMainNode [status=0]", TextScreen.Tree("AdUpgradeFoodWindow"));
    });

    [Fact]
    public void HiringAChefWithGemsSelectsItAndAppliesItsSkills() => GameRun.Isolated(() =>
    {
        OpenShop(true);
        var chef = Data.chefDataList[1];
        double cost = Data.getChefUIData(chef).gem;
        // Precondition: the player cannot afford the chef yet, and after the first tap chef.status
        // must be 2 and a ShopProductWindow must appear.
        Assert.True(Data.getTotalGem < cost);
        Assert.StartsWith("tapped", TextScreen.Tap(List + "ChefCellNode[1]/gemBtn"));
        Assert.Equal(2, chef.status);
        GameRun.Wait(0.5f);
        Assert.Contains("ShopProductWindow", TextScreen.Tree(""));
        TextScreen.Tap("ShopProductWindow/ShopProductMainNode/closeButton");
        GameRun.RunUntil(() => !TextScreen.Tree("").Contains("ShopProductWindow"), 3);

        // Tops up by exactly the cost, so the hire should lower the balance by that amount.
        Data.addGem(cost);
        double gems = Data.getTotalGem;
        Assert.StartsWith("tapped", TextScreen.Tap(List + "ChefCellNode[1]/gemBtn"));
        Assert.Equal(gems - cost, Data.getTotalGem);
        Assert.True(chef.selected);
        Assert.Contains(chef, Data.chefProduceDatas);
        Assert.Contains("btnStatus=cancel", TextScreen.Tree(List + "ChefCellNode[1]"));
        Assert.Contains("(1/3)", TextScreen.Tree(List + "ChefTipsNode"));

        // Closing the shop is expected to bring up GastronomeWindow; the test waits for its skill
        // list, closes it, and waits until no window is on top before tapping the chef's small
        // node.
        TextScreen.Tap("ShopWindow/ShopMainNode/closeButton");
        GameRun.RunUntil(() => TextScreen.Tree("GastronomeWindow").Contains("skillDescList"), 3);
        GameRun.Wait(0.5f);
        Assert.StartsWith("tapped", TextScreen.Tap("GastronomeWindow/GastronomeMainNode/closeButton"));
        GameRun.RunUntil(() => GRoot.inst.GetTopWindow() == null, 3);
        GameRun.Tap(Main + "gastronomeList/GastronomeSmallNode[1]");
        Assert.Contains("Cooks a free dish", TextScreen.Tree("GastronomeWindow"));
    });

    [Fact]
    public void SelectingAChefPastTheLimitSaysChefIsFull() => GameRun.Isolated(() =>
    {
        OpenShop(true);
        // Takes type-2 chefs, one more than maxChefSelectCount, so unlocking all of them leaves
        // the last one unselected.
        var owned = Data.chefDataList.Where(c => c.Config.type == 2).Take(Data.maxChefSelectCount + 1).ToList();
        foreach (var chef in owned) Data.unlockChef(chef);
        Assert.False(owned.Last().selected);
        // The cell index follows the chef's position in chefDataList, not in owned.
        string last = $"{List}ChefCellNode[{System.Array.IndexOf(Data.chefDataList, owned.Last())}]/";
        Assert.StartsWith("tapped", TextScreen.Tap(last + "selectBtn"));
        Assert.False(owned.Last().selected);
        Assert.Contains("Chef is full", TextScreen.Tree(""));

        // Cancelling the first chef frees a slot, so selecting the last chef again succeeds.
        TextScreen.Tap($"{List}ChefCellNode[{System.Array.IndexOf(Data.chefDataList, owned[0])}]/cancelBtn");
        Assert.False(owned[0].selected);
        TextScreen.Tap(last + "selectBtn");
        Assert.True(owned.Last().selected);
    });
}
