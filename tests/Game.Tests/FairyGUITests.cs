using FairyGUI;
using UnityEngine;
using Xunit;

public class FairyGUITests
{
    static void Start(params string[] packages)
    {
        EngineLoop.Reset();
        foreach (string p in packages) UIPackage.AddPackage(p);
    }

    [Fact]
    public void BoundClassHoldsItsLayoutChildrenAndATapClicksItsButtonOnce()
    {
        Start("AdUpgradeFoodUI", "ButtonUI");
        AdUpgradeFoodUI.AdUpgradeFoodUIBinder.BindAll();
        var node = AdUpgradeFoodUI.AdUpgradeFoodMainNode.CreateInstance();
        Assert.Same(node.GetChildAt(5), node.upgradeFoodLevelNode);
        Assert.NotNull(node.upgradeFoodLevelNode.levelLabel);
        Assert.Equal("closeButton", node.closeButton.name);

        node.name = "main";
        GRoot.inst.AddChild(node);
        int clicks = 0;
        node.closeButton.onClick.Add(() => clicks++);
        Assert.Equal("tapped main/closeButton", TextScreen.Tap("main/closeButton"));
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void TransitionRunsItsHookThenItsCallbackOnTheNextFrame()
    {
        Start("BoostUI");
        BoostUI.BoostUIBinder.BindAll();
        var node = BoostUI.BoostMainNode.CreateInstance();
        string log = "";
        node.btnAni.SetHook("start", () => log += "start,");
        node.btnAni.Play(() => log += "done");
        Assert.Equal("", log);
        EngineLoop.RunFrame();
        Assert.Equal("start,done", log);
        Assert.False(node.btnAni.playing);
    }
}
