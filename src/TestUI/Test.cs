/*
 * Typed wrappers for a test package. TestUIBinder.BindAll maps item URLs to these classes, and
 * each ConstructFromXML fills its fields from children by display-list index once FairyGUI has
 * built the component. TestListClippingNode pairs a background and a GList with a mask graph, and
 * TestClippingCellNode holds two graphs. TestPVEStageMainNode holds a label, a list and a close
 * button. BindAll has to run before these are created for the casts in CreateInstance to succeed.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace TestUI
{
public class TestCellNode : GButton
{
    public GImage bg;

    public const string URL = "ui://szy81fhdojsc1";

    public static TestCellNode CreateInstance()
    {
        return (TestCellNode)UIPackage.CreateObject("TestUI", "TestCellNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        // TestCellNode is a GButton, so base construction also sets up its button parts before bg
        // is read from child 0.
        bg = (GImage)GetChildAt(0);
    }
}
}

namespace TestUI
{
public class TestClippingCellNode : GComponent
{
    public GGraph background;
    public GGraph graph;

    public const string URL = "ui://szy81fhdwjnxe";

    public static TestClippingCellNode CreateInstance()
    {
        return (TestClippingCellNode)UIPackage.CreateObject("TestUI", "TestClippingCellNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        background = (GGraph)GetChildAt(0);
        graph = (GGraph)GetChildAt(1);
    }
}
}

namespace TestUI
{
public class TestListClippingNode : GComponent
{
    public GGraph background;
    public GList list;
    public GGraph maskGraph;

    public const string URL = "ui://szy81fhdwjnxd";

    public static TestListClippingNode CreateInstance()
    {
        return (TestListClippingNode)UIPackage.CreateObject("TestUI", "TestListClippingNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        background = (GGraph)GetChildAt(0);
        list = (GList)GetChildAt(1);
        // The mask graph is the last child and so draws above the list. Whether it actually masks
        // the list is set in the package, not by this code.
        maskGraph = (GGraph)GetChildAt(2);
    }
}
}

namespace TestUI
{
public class TestPVEStageMainNode : GComponent
{
    public GLabel bg;
    public GList list;
    public GButton closeButton;

    public const string URL = "ui://szy81fhdeugdc";

    public static TestPVEStageMainNode CreateInstance()
    {
        return (TestPVEStageMainNode)UIPackage.CreateObject("TestUI", "TestPVEStageMainNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        bg = (GLabel)GetChildAt(0);
        list = (GList)GetChildAt(1);
        closeButton = (GButton)GetChildAt(2);
    }
}
}

namespace TestUI
{
public class TestUIBinder
{
    /// <summary>
    /// Run once before creating TestUI objects; each call maps one URL, so the calls can run in any
    /// order.
    /// </summary>
    public static void BindAll()
    {
        UIObjectFactory.SetPackageItemExtension(TestPVEStageMainNode.URL, typeof(TestPVEStageMainNode));
        UIObjectFactory.SetPackageItemExtension(TestNode.URL, typeof(TestNode));
        UIObjectFactory.SetPackageItemExtension(TestCellNode.URL, typeof(TestCellNode));
        UIObjectFactory.SetPackageItemExtension(TestMainNode.URL, typeof(TestMainNode));
        UIObjectFactory.SetPackageItemExtension(TestListClippingNode.URL, typeof(TestListClippingNode));
        UIObjectFactory.SetPackageItemExtension(TestClippingCellNode.URL, typeof(TestClippingCellNode));
    }
}
}
