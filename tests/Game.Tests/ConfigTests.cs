using System;
using System.IO;
using System.Linq;
using Xunit;

public class ConfigTests
{
    static string ConfigFile(string name) => Path.Combine(AppContext.BaseDirectory, "Resources", "Config", name);

    [Fact]
    public void EncodedFoodConfigHoldsTheValuesOfItsText()
    {
        var text = File.ReadAllLines(ConfigFile("food.txt"));
        var root = FoodConfigRoot.Parser.ParseFrom(File.ReadAllBytes(ConfigFile("food.bytes")));

        Assert.Equal(int.Parse(text.First(l => l.StartsWith("max_id:")).Substring(7)), root.MaxId);
        Assert.Equal(text.Count(l => l.StartsWith("property {")), root.Property.Count);
        Assert.Equal(root.MaxId, root.Property.Count);
        Assert.All(root.Property, p => Assert.NotEmpty(p.Produce.Id));
    }

    [Fact]
    public void EveryModuleConfigLoads()
    {
        UnityEngine.EngineLoop.Reset();
        var modules = ConfigHandler<ModuleManager>.Instance;
        modules.LoadConfig();
        Assert.True(modules.moduleConfigs.Count > 20);
        foreach (var pair in modules.moduleConfigs)
        {
            pair.Value.LoadConfig();
            Assert.True(pair.Value.configLoaded, pair.Key);
        }
        Assert.Equal("resourceGold", ObjectDataHandler.Instance.GetObjectKey("resource", 1));

        var guides = GuideConfigRoot.Parser.ParseFrom(File.ReadAllBytes(ConfigFile("guide.bytes")));
        var names = guides.Config.Values.SelectMany(g => g.Step.Select(s => s.InstanceName).Concat(g.Trigger.Condition.List));
        Assert.All(names, n => Assert.NotNull(typeof(ModuleManager).Assembly.GetType(n)));
    }
}
