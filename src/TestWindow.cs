/*
 * Minimal test window that loads TestNode from the TestUI package and adds nothing to the base
 * setup; Dispose removes the package again.
 */
using UnityEngine;
using FairyGUI;
using TestUI;

public class TestWindow : PopupWindow<TestNode>
{
    private BaseUISource _uiSource;
    public TestWindow() : base()
    {
        _uiSource = new BaseUISource(true,new string[] { "TestUI"});
        AddUISource(_uiSource);
        PackageName = "TestUI";
        ResourceName = "TestNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
    }
}
