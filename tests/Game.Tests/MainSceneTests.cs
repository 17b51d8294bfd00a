/*
 * Starts the game from scratch and checks that a new player ends in the kitchen scene with its
 * game loop running. It also checks that a second start on the same save folder reads back the
 * user id written by the first run.
 */
using System.IO;
using EducationUI;
using UnityEngine.SceneManagement;
using Xunit;

public class MainSceneTests
{
    [Fact]
    public void ANewPlayerReachesTheKitchenAndItsGameLoopRuns() => GameRun.Isolated(() =>
    {
        GameRun.Start("main-scene");
        // Build index 2 is the kitchen scene, the same index the reload in the pause test ends on.
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(EducationNode.Instance);
        GameRun.RunUntil(() => EducationNode.Instance.status == GameStatus.Progress, 10);
        Assert.Equal(GameStatus.Progress, EducationNode.Instance.status);
        Assert.Contains("quickBuyBtn", FairyGUI.TextScreen.Tree(""));
    });

    [Fact]
    public void ASecondStartReadsTheSavedUser() => GameRun.Isolated(() =>
    {
        string save = GameRun.NewSave("second-start");
        // The first run is hosted on the save folder with the script "wait 2", long enough for
        // userBase.json to be written.
        GameRun.Host(save, "wait 2");
        var saved = JsonParse.DeserializeObject<System.Collections.Generic.Dictionary<string, object>>(File.ReadAllText(Path.Combine(save, "prefs", "userBase.json")));
        string userId = (string)saved["userId"];
        Assert.False(string.IsNullOrEmpty(userId));

        GameRun.Start("second-start", save);
        // The same folder is reused, so the id must come from the saved file and not be newly
        // made.
        Assert.Equal(userId, DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId);
    });
}
