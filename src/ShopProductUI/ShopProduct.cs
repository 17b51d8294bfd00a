/*
 * Typed wrappers for the shop-product package. ShopProductUIBinder.BindAll maps item URLs to these
 * classes, and each ConstructFromXML copies children by display-list index into fields once
 * FairyGUI has built the component. ShopProductMainNode holds a background graph, a resource
 * label, a GList and a close button. GemNode, the buy button and the chef node are smaller parts
 * whose fields are filled the same way.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace ShopProductUI
{
public class GemNode : GComponent
{
    public GImage bg;
    public GImage iconNode;
    public GTextField countLabel;

    public const string URL = "ui://r9o317d4peuvk";

    public static GemNode CreateInstance()
    {
        return (GemNode)UIPackage.CreateObject("ShopProductUI", "GemNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        bg = (GImage)GetChildAt(0);
        iconNode = (GImage)GetChildAt(1);
        countLabel = (GTextField)GetChildAt(2);
    }
}
}

namespace ShopProductUI
{
public class ShopProductBuyBtn : GButton
{
    public GImage bg;
    public GTextField titleLabel;
    public GImage discountBg;
    public GTextField discountLabel;

    public const string URL = "ui://r9o317d4vjolq";

    public static ShopProductBuyBtn CreateInstance()
    {
        return (ShopProductBuyBtn)UIPackage.CreateObject("ShopProductUI", "ShopProductBuyBtn");
    }

    public override void ConstructFromXML(XML xml)
    {
        // Base construction must run first so GButton sets up its own parts and the four children
        // exist. All four indices must follow the package's child order.
        base.ConstructFromXML(xml);

        bg = (GImage)GetChildAt(0);
        titleLabel = (GTextField)GetChildAt(1);
        discountBg = (GImage)GetChildAt(2);
        discountLabel = (GTextField)GetChildAt(3);
    }
}
}

namespace ShopProductUI
{
public class ShopProductChefNode : GButton
{
    public GButton chefNode;

    public const string URL = "ui://r9o317d4vjols";

    public static ShopProductChefNode CreateInstance()
    {
        return (ShopProductChefNode)UIPackage.CreateObject("ShopProductUI", "ShopProductChefNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        // The outer node is itself a GButton; chefNode is a separate inner button at child 0.
        chefNode = (GButton)GetChildAt(0);
    }
}
}

namespace ShopProductUI
{
public class ShopProductMainNode : GComponent
{
    public GGraph bg;
    public GLabel resourceNode;
    public GList list;
    public GButton closeButton;

    public const string URL = "ui://r9o317d4peuva";

    public static ShopProductMainNode CreateInstance()
    {
        return (ShopProductMainNode)UIPackage.CreateObject("ShopProductUI", "ShopProductMainNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        bg = (GGraph)GetChildAt(0);
        resourceNode = (GLabel)GetChildAt(1);
        // Indices 0 to 3 must match the package order. Casting a child of the wrong type throws
        // InvalidCastException during construction.
        list = (GList)GetChildAt(2);
        closeButton = (GButton)GetChildAt(3);
    }
}
}

namespace ShopProductUI
{
public class ShopProductUIBinder
{
    /// <summary>
    /// Must run before the package objects are created. The order of the calls here does not
    /// matter, since each one maps a single URL independently.
    /// </summary>
    public static void BindAll()
    {
        UIObjectFactory.SetPackageItemExtension(ShopProductMainNode.URL, typeof(ShopProductMainNode));
        UIObjectFactory.SetPackageItemExtension(ShopProductCellNode.URL, typeof(ShopProductCellNode));
        UIObjectFactory.SetPackageItemExtension(GemNode.URL, typeof(GemNode));
        UIObjectFactory.SetPackageItemExtension(ShopProductNode.URL, typeof(ShopProductNode));
        UIObjectFactory.SetPackageItemExtension(ShopProductRewardNode.URL, typeof(ShopProductRewardNode));
        UIObjectFactory.SetPackageItemExtension(ShopProductBuyBtn.URL, typeof(ShopProductBuyBtn));
        UIObjectFactory.SetPackageItemExtension(ShopProductPackNode.URL, typeof(ShopProductPackNode));
        UIObjectFactory.SetPackageItemExtension(ShopProductChefNode.URL, typeof(ShopProductChefNode));
    }
}
}
