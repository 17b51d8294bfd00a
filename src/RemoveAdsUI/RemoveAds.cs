/*
 * Typed wrappers for the remove-ads package. BindAll registers each class against its package item
 * URL; FairyGUI then builds a RemoveAdsMainNode holding a RemoveAdsNode, which in turn holds a
 * BuyBtn. Each class's ConstructFromXML fills its fields from children by index. BindAll has to
 * run before any of these objects is created, or the cast in CreateInstance fails.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace RemoveAdsUI
{
public class BuyBtn : GButton
{
    public GImage bg;

    public const string URL = "ui://z5wxuz5de8ol2";

    public static BuyBtn CreateInstance()
    {
        return (BuyBtn)UIPackage.CreateObject("RemoveAdsUI", "BuyBtn");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        bg = (GImage)GetChildAt(0);
    }
}
}

namespace RemoveAdsUI
{
public class RemoveAdsMainNode : GComponent
{
    public RemoveAdsNode mainNode;
    public GButton closeButton;

    public const string URL = "ui://z5wxuz5de8ol1";

    public static RemoveAdsMainNode CreateInstance()
    {
        // The cast holds only when BindAll has already registered this class for the item.
        // Otherwise CreateObject yields a base FairyGUI type and the cast throws.
        return (RemoveAdsMainNode)UIPackage.CreateObject("RemoveAdsUI", "RemoveAdsMainNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        mainNode = (RemoveAdsNode)GetChildAt(0);
        closeButton = (GButton)GetChildAt(1);
    }
}
}

namespace RemoveAdsUI
{
public class RemoveAdsNode : GComponent
{
    public GImage bg;
    public GImage bg1;
    public GImage removeIcon;
    public GTextField titleLabel;
    public GTextField tipsLabel;
    public BuyBtn buyBtn;

    public const string URL = "ui://z5wxuz5de8ol3";

    public static RemoveAdsNode CreateInstance()
    {
        return (RemoveAdsNode)UIPackage.CreateObject("RemoveAdsUI", "RemoveAdsNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        bg = (GImage)GetChildAt(0);
        bg1 = (GImage)GetChildAt(1);
        removeIcon = (GImage)GetChildAt(2);
        titleLabel = (GTextField)GetChildAt(3);
        tipsLabel = (GTextField)GetChildAt(4);
        // Child 5 must itself be built as a BuyBtn, which depends on the BuyBtn registration in
        // BindAll having run before this node was created.
        buyBtn = (BuyBtn)GetChildAt(5);
    }
}
}

namespace RemoveAdsUI
{
public class RemoveAdsUIBinder
{
    public static void BindAll()
    {
        UIObjectFactory.SetPackageItemExtension(RemoveAdsMainNode.URL, typeof(RemoveAdsMainNode));
        UIObjectFactory.SetPackageItemExtension(BuyBtn.URL, typeof(BuyBtn));
        UIObjectFactory.SetPackageItemExtension(RemoveAdsNode.URL, typeof(RemoveAdsNode));
    }
}
}
