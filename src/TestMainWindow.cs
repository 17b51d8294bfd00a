/*
 * Test window that fills a clipped list with five cells, each playing a semi-transparent, looping
 * Spine effect.
 */
using UnityEngine;
using FairyGUI;
using TestUI;
using Spine.Unity;

public class TestMainWindow : PopupWindow<TestMainNode>
{
    private BaseUISource _uiSource;
    public TestMainWindow() : base()
    {
        _uiSource = new BaseUISource(true, new string[] { "TestUI" });
        AddUISource(_uiSource);
        PackageName = "TestUI";
        ResourceName = "TestMainNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        // The renderer is set before numItems, because assigning numItems renders the items
        // straight away.
        mainNode.clippingNode.list.itemRenderer = ListItemRenderer;
        mainNode.backButton.onClick.Add(CloseBtnEvent);
        mainNode.clippingNode.list.numItems = 5;
    }

    private void ListItemRenderer(int index, GObject obj)
    {
        TestClippingCellNode cellNode = obj as TestClippingCellNode;
        SkeletonAnimation sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_273", 2f, cellNode.graph);
        sa.Skeleton.A = 0.7f;
        sa.setAnimation("ui1", true, 0);
        // Stencil support lets the clipping node's mask cut the Spine mesh; alpha 0.7 makes the
        // effect partly see-through.
        sa.wrapper.supportStencil = true;
    }
}
