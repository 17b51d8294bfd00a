using EducationUI;
using FairyGUI;
using UnityEngine.SceneManagement;
using Xunit;

// The debug panel and the skip-guide prompt are off in the program; these tests turn them on with their own call.
public class DebugPanelTests
{
    const string Main = "EducationAdapterNode/adaoterNode/mainNode/";
    const string Prompt = "SimpleAlertWindow/AlertNode/contentNode/";

    static EducationData Data => EducationNode.Instance.mainData;

    static bool Shows(string path) => !TextScreen.Tree(path).StartsWith("error");

    static bool InKitchen(EducationNode before) => SceneManager.GetActiveScene().buildIndex == 2
        && EducationNode.Instance != null && EducationNode.Instance != before && EducationNode.Instance.status == GameStatus.Progress;

    // Boots as GameRun.Start does, without waiting for the kitchen, and runs until done or the kitchen.
    static void StartUntil(string save, System.Func<bool> done)
    {
        var before = EducationNode.Instance;
        GameRun.Boot(save);
        GameRun.RunUntil(() => done() || InKitchen(before), 30);
    }

    static void TapRow(string title)
    {
        GList list = ((TestUI.TestNode)TextScreen.Find("TestWindow/TestNode")).list;
        for (int i = 0; i < list.numChildren; i++)
            if (list.GetChildAt(i).text == title) { GameRun.Tap("TestWindow/TestNode/list/TestCellNode[" + i + "]"); return; }
        Assert.Fail("no row " + title);
    }

    [Fact]
    public void AsShippedTheTestButtonIsHiddenAndNoSkipPromptShows() => GameRun.Isolated(() =>
    {
        var before = EducationNode.Instance;
        StartUntil(GameRun.NewSave("debug-shipped"), () => Shows("SimpleAlertWindow"));
        Assert.False(Shows("SimpleAlertWindow"));
        Assert.True(InKitchen(before));
        Assert.Contains("is not visible", TextScreen.Tap(Main + "testButton"));
    });

    [Fact]
    public void SkipGuidePromptOkCompletesEveryGuideAndNeverShowsAgain() => GameRun.Isolated(() =>
    {
        string save = GameRun.NewSave("debug-skip");
        CommonConfig.canSkipGuide = true;
        try
        {
            StartUntil(save, () => Shows("SimpleAlertWindow"));
            Assert.Contains("是否要跳过所有引导!", TextScreen.Tree(Prompt));
            var before = EducationNode.Instance;
            GameRun.Tap(Prompt + "confirmButton");
            GameRun.RunUntil(() => InKitchen(before), 30);
            Assert.True(InKitchen(before));
            string guides = System.IO.File.ReadAllText(System.IO.Path.Combine(save, "prefs", "guide.json"));
            Assert.DoesNotContain("\"complete\":false", guides);
            Assert.Contains("\"complete\":true", guides);
            Assert.True(Common.BoolFromUserDefaults("SkipGuide"));

            StartUntil(save, () => Shows("SimpleAlertWindow"));
            Assert.False(Shows("SimpleAlertWindow"));
        }
        finally { CommonConfig.canSkipGuide = false; }
    });

    [Fact]
    public void TestPanelRowsAddGoldOpenAWindowAndPutARewardDish() => GameRun.Isolated(() =>
    {
        CommonConfig.supportTestTool = true;
        try
        {
            GameRun.StartInKitchen("debug-panel");
            GameRun.Tap(Main + "testButton");

            double gold = Data.getTotalGold;
            TapRow("添加金币100000000");
            Assert.Equal(gold + 100000000, Data.getTotalGold);

            int foods = EducationNode.Instance.unitMgr.foods.Length;
            TapRow("添加reward food3");
            Assert.Equal(foods + 1, EducationNode.Instance.unitMgr.foods.Length);
            Assert.Equal(3, ((Food)EducationNode.Instance.unitMgr.foods[foods]).foodData.id);

            TapRow("评价提醒");
            Assert.True(Shows("RateWindow"));
        }
        finally { CommonConfig.supportTestTool = false; }
    });
}
