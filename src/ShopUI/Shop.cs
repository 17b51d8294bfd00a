/*
 * Typed wrappers for the shop package. ShopUIBinder.BindAll maps item URLs to these classes;
 * FairyGUI then builds them, and each ConstructFromXML reads controllers and children by
 * display-list index into public fields. ShopMainNode wraps a ShopNode plus close buttons and two
 * graph nodes. ChefNode, ShopFoodNode and InvitationDescNode each expose a state controller beside
 * their images and labels. BindAll must run before the package creates any of these, and the
 * indices must follow the package's child order.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace ShopUI
{
public class ChefLockNode : GComponent
{
    public GImage bg;
    public GTextField titleLabel;
    public GTextField tipsLabel;

    public const string URL = "ui://5l51tv0d8nzti";

    public static ChefLockNode CreateInstance()
    {
        return (ChefLockNode)UIPackage.CreateObject("ShopUI", "ChefLockNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        bg = (GImage)GetChildAt(0);
        titleLabel = (GTextField)GetChildAt(1);
        tipsLabel = (GTextField)GetChildAt(2);
    }
}
}

namespace ShopUI
{
public class ChefNode : GComponent
{
    public Controller unlockStatus;
    public GLoader bg;
    public GLoader iconNode;

    public const string URL = "ui://5l51tv0dqs2wb";

    public static ChefNode CreateInstance()
    {
        return (ChefNode)UIPackage.CreateObject("ShopUI", "ChefNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        // unlockStatus is controller 0, counted apart from the children. bg and iconNode are
        // GLoaders, so their content can be set by URL at run time.
        unlockStatus = GetControllerAt(0);
        bg = (GLoader)GetChildAt(0);
        iconNode = (GLoader)GetChildAt(1);
    }
}
}

namespace ShopUI
{
public class FoodBarBgNode : GProgressBar
{
    public GImage bg;

    public const string URL = "ui://5l51tv0dl6xw4";

    public static FoodBarBgNode CreateInstance()
    {
        return (FoodBarBgNode)UIPackage.CreateObject("ShopUI", "FoodBarBgNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        // GProgressBar's base construction runs first and sets up the bar's own parts; bg is then
        // read separately from the first child.
        base.ConstructFromXML(xml);

        bg = (GImage)GetChildAt(0);
    }
}
}

namespace ShopUI
{
public class InvitationDescNode : GComponent
{
    public Controller socialStatus;
    public GImage bg;
    public GTextField numberLabel;
    public GImage iconNode;
    public GTextField valueLabel;

    public const string URL = "ui://5l51tv0dtxbtf";

    public static InvitationDescNode CreateInstance()
    {
        return (InvitationDescNode)UIPackage.CreateObject("ShopUI", "InvitationDescNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        // Controller and child indices are separate lists: socialStatus is controller 0 while bg
        // is child 0.
        socialStatus = GetControllerAt(0);
        bg = (GImage)GetChildAt(0);
        numberLabel = (GTextField)GetChildAt(1);
        iconNode = (GImage)GetChildAt(2);
        valueLabel = (GTextField)GetChildAt(3);
    }
}
}

namespace ShopUI
{
public class ShopFoodNode : GComponent
{
    public Controller unlockStatus;
    public GLoader bg;
    public GLoader iconNode;
    public GTextField tipsLabel;
    public GTextField levelLabel;

    public const string URL = "ui://5l51tv0dl6xw5";

    public static ShopFoodNode CreateInstance()
    {
        return (ShopFoodNode)UIPackage.CreateObject("ShopUI", "ShopFoodNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        // Same layout as ChefNode for indices 0 and 1, with two labels added at 2 and 3;
        // unlockStatus is again the first controller.
        unlockStatus = GetControllerAt(0);
        bg = (GLoader)GetChildAt(0);
        iconNode = (GLoader)GetChildAt(1);
        tipsLabel = (GTextField)GetChildAt(2);
        levelLabel = (GTextField)GetChildAt(3);
    }
}
}

namespace ShopUI
{
public class ShopMainNode : GComponent
{
    public GButton fullScreenCloseButton;
    public ShopNode mainNode;
    public GButton closeButton;
    public GGraph closeGuideNode;
    public GGraph tapGuideNode;

    public const string URL = "ui://5l51tv0dl6xw2";

    public static ShopMainNode CreateInstance()
    {
        return (ShopMainNode)UIPackage.CreateObject("ShopUI", "ShopMainNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        fullScreenCloseButton = (GButton)GetChildAt(0);
        // mainNode is child 1 and casts only if ShopNode was registered by BindAll before
        // creation; otherwise construction throws here.
        mainNode = (ShopNode)GetChildAt(1);
        closeButton = (GButton)GetChildAt(2);
        // The two guide graphs come last in display order, so they draw above the shop and the
        // close buttons.
        closeGuideNode = (GGraph)GetChildAt(3);
        tapGuideNode = (GGraph)GetChildAt(4);
    }
}
}

namespace ShopUI
{
public class ShopUIBinder
{
    /// <summary>
    /// Call once before any ShopUI object is created. The ShopNode child of ShopMainNode is typed
    /// only if its registration here has already run.
    /// </summary>
    public static void BindAll()
    {
        UIObjectFactory.SetPackageItemExtension(ChefLockNode.URL, typeof(ChefLockNode));
        UIObjectFactory.SetPackageItemExtension(ChefTipsNode.URL, typeof(ChefTipsNode));
        UIObjectFactory.SetPackageItemExtension(ShopNode.URL, typeof(ShopNode));
        UIObjectFactory.SetPackageItemExtension(ShopMainNode.URL, typeof(ShopMainNode));
        UIObjectFactory.SetPackageItemExtension(FoodBarBgNode.URL, typeof(FoodBarBgNode));
        UIObjectFactory.SetPackageItemExtension(ShopFoodNode.URL, typeof(ShopFoodNode));
        UIObjectFactory.SetPackageItemExtension(FoodCellNode.URL, typeof(FoodCellNode));
        UIObjectFactory.SetPackageItemExtension(ChefCellNode.URL, typeof(ChefCellNode));
        UIObjectFactory.SetPackageItemExtension(ChefNode.URL, typeof(ChefNode));
        UIObjectFactory.SetPackageItemExtension(InvitationDescNode.URL, typeof(InvitationDescNode));
        UIObjectFactory.SetPackageItemExtension(ChefDescNode.URL, typeof(ChefDescNode));
    }
}
}
