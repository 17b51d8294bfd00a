using System.IO;
using UnityEngine;
using Xunit;

public class PersistenceTests
{
    [Fact]
    public void HandlerSavesItsTableAndReadsItBackPerScenePrefix()
    {
        EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "persistence-" + System.Guid.NewGuid());
        var stat = DataHandler<StatDataHandler>.Instance;
        DataHandlerUtils.ExtraPrefix = string.Empty;
        stat.ReloadUserData();
        stat.popupRateWindowCount = 3;
        stat.SaveCacheData();

        DataHandlerUtils.ExtraPrefix = "paris";
        stat.ReloadUserData();
        Assert.Equal(0, stat.popupRateWindowCount);
        stat.popupRateWindowCount = 5;
        stat.SaveCacheData();
        PlayerPrefsUtils.ForceSave();

        DataHandlerUtils.ExtraPrefix = string.Empty;
        stat.ReloadUserData();
        Assert.Equal(3, stat.popupRateWindowCount);
        DataHandlerUtils.ExtraPrefix = "paris";
        stat.ReloadUserData();
        Assert.Equal(5, stat.popupRateWindowCount);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "prefs", "parisstat.json")));
        DataHandlerUtils.ExtraPrefix = string.Empty;
    }

    [Fact]
    public void ModuleManagerMapsModuleJsonClassesToTheirHandlers()
    {
        var modules = ConfigHandler<ModuleManager>.Instance;
        modules.LoadConfig();
        Assert.Same(ObjectDataHandler.Instance, modules.moduleConfigs["object"]);
        Assert.Same(UserDataHandler.Instance, modules.moduleConfigs["user"]);
        Assert.Same(UserDataHandler.Instance, modules.moduleDatas["user"]);
        Assert.Same(StatDataHandler.Instance, modules.moduleDatas["stat"]);
        Assert.False(modules.moduleConfigs.ContainsKey("stat"));
    }
}
