/*
 * Checks that data handlers keep one saved table per scene prefix and that a start copes with an
 * old save holding fewer plates than the config. The first test switches
 * DataHandlerUtils.ExtraPrefix between reloads and saves of the same handler. The second runs the
 * game twice on one folder and edits plate.json between the two runs.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PersistenceTests
{
    [Fact]
    public void HandlerSavesItsTableAndReadsItBackPerScenePrefix()
    {
        // A fresh temporary data path, so no earlier prefs are read.
        EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "persistence-" + System.Guid.NewGuid());
        var stat = DataHandler<StatDataHandler>.Instance;
        DataHandlerUtils.ExtraPrefix = string.Empty;
        stat.ReloadUserData();
        stat.popupRateWindowCount = 3;
        // An empty prefix saves to the default table.
        stat.SaveCacheData();

        DataHandlerUtils.ExtraPrefix = "paris";
        stat.ReloadUserData();
        // The "paris" table is separate, so it starts at 0 and not at 3.
        Assert.Equal(0, stat.popupRateWindowCount);
        stat.popupRateWindowCount = 5;
        stat.SaveCacheData();
        PlayerPrefsUtils.ForceSave();

        DataHandlerUtils.ExtraPrefix = string.Empty;
        stat.ReloadUserData();
        // Switching back reads the default table's 3; each prefix has its own value.
        Assert.Equal(3, stat.popupRateWindowCount);
        DataHandlerUtils.ExtraPrefix = "paris";
        stat.ReloadUserData();
        Assert.Equal(5, stat.popupRateWindowCount);
        // The file name is the prefix followed by the table name, here "paris" + "stat.json".
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "prefs", "parisstat.json")));
        // Reset so that other tests read the default tables.
        DataHandlerUtils.ExtraPrefix = string.Empty;
    }

    [Fact]
    public void ASaveWithFewerPlatesThanTheConfigStillStartsTheKitchen()
    {
        string save = GameRun.NewSave("persistence-plates");
        GameRun.Isolated((string folder) =>
        {
            GameRun.StartInKitchen("persistence-plates", folder);
            PlayerPrefsUtils.ForceSave();
        }, save);
        // Overwrites the saved plate list with a single plate.
        File.WriteAllText(Path.Combine(save, "prefs", "plate.json"), "{\"list\":[{\"id\":1,\"status\":2,\"foodInstanceId\":0}]}");
        GameRun.Isolated((string folder) =>
        {
            GameRun.StartInKitchen("persistence-plates", folder);
            Assert.Equal(GameStatus.Progress, EducationUI.EducationNode.Instance.status);
            // The kitchen still holds 12 plates, so the missing ones are filled in rather than the
            // list being cut to one.
            Assert.Equal(12, EducationUI.EducationNode.Instance.unitMgr.plates.Length);
        }, save);
    }
}
