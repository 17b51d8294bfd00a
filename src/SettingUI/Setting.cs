/*
 * Typed wrappers for the settings package. SettingUIBinder.BindAll maps each package item URL to
 * its class so that FairyGUI constructs these subclasses. Each ConstructFromXML then reads
 * controllers and children by display-list index into public fields. SettingMainNode wraps a
 * SettingNode, which gathers the language, music, sound, restore, cancel-subscription, support and
 * user-name controls; those controls get their typed classes only because their own items are
 * registered too. BindAll must run before the package objects are created, and the child indices
 * must match the package's child order.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace SettingUI
{
public class LanguageButton : GButton
{
    public GImage bg;

    public const string URL = "ui://oo5yv8k9h7o81";

    public static LanguageButton CreateInstance()
    {
        // Returns a LanguageButton only when BindAll has registered it; otherwise the cast throws
        // InvalidCastException.
        return (LanguageButton)UIPackage.CreateObject("SettingUI", "LanguageButton");
    }

    public override void ConstructFromXML(XML xml)
    {
        // Base construction builds the children first; reading by index before it would find none.
        base.ConstructFromXML(xml);

        bg = (GImage)GetChildAt(0);
    }
}
}

namespace SettingUI
{
public class LanguageCellNode : GButton
{
    public Controller selectStatus;
    public GLoader bg;

    public const string URL = "ui://oo5yv8k9h7o82";

    public static LanguageCellNode CreateInstance()
    {
        return (LanguageCellNode)UIPackage.CreateObject("SettingUI", "LanguageCellNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        // selectStatus takes the component's first controller, so adding a controller ahead of it
        // in the package changes what this field points to.
        selectStatus = GetControllerAt(0);
        bg = (GLoader)GetChildAt(0);
    }
}
}

namespace SettingUI
{
public class LanguageComboBoxNodePopup : GComponent
{
    public GList list;

    public const string URL = "ui://oo5yv8k9cabz5";

    public static LanguageComboBoxNodePopup CreateInstance()
    {
        return (LanguageComboBoxNodePopup)UIPackage.CreateObject("SettingUI", "LanguageComboBoxNodePopup");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        // Child 0 is left unbound and only the GList at index 1 gets a field, so the list must
        // stay second in the popup's display order.
        list = (GList)GetChildAt(1);
    }
}
}

namespace SettingUI
{
public class MusicComboBoxButton : GButton
{
    public GImage bg;
    public GImage bg1;
    public GImage getIcon;
    public GTextField titleLabel;
    public GGroup titleGroup;

    public const string URL = "ui://oo5yv8k9cabz9";

    public static MusicComboBoxButton CreateInstance()
    {
        return (MusicComboBoxButton)UIPackage.CreateObject("SettingUI", "MusicComboBoxButton");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        bg = (GImage)GetChildAt(0);
        bg1 = (GImage)GetChildAt(1);
        getIcon = (GImage)GetChildAt(2);
        titleLabel = (GTextField)GetChildAt(3);
        // Index 4 is skipped, so the group is the sixth child. A GGroup counts as a display-list
        // child in FairyGUI, so adding or removing a child before it shifts this index.
        titleGroup = (GGroup)GetChildAt(5);
    }
}
}

namespace SettingUI
{
public class RestoreButton : GButton
{
    public GImage bg;

    public const string URL = "ui://oo5yv8k9cabzb";

    public static RestoreButton CreateInstance()
    {
        return (RestoreButton)UIPackage.CreateObject("SettingUI", "RestoreButton");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        bg = (GImage)GetChildAt(0);
    }
}
}

namespace SettingUI
{
public class SettingMainNode : GComponent
{
    public GButton fullScreenCloseButton;
    public SettingNode mainNode;
    public GButton closeButton;

    public const string URL = "ui://oo5yv8k9h7o83";

    public static SettingMainNode CreateInstance()
    {
        return (SettingMainNode)UIPackage.CreateObject("SettingUI", "SettingMainNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        fullScreenCloseButton = (GButton)GetChildAt(0);
        mainNode = (SettingNode)GetChildAt(1);
        closeButton = (GButton)GetChildAt(2);
    }
}
}

namespace SettingUI
{
public class SettingNode : GComponent
{
    public Controller status;
    public GImage bg;
    public GTextField languageLabel;
    public LanguageComboBoxNode languageBtn;
    public MusicComboBoxButton musicBtn;
    public SoundComboBoxButton soundBtn;
    public RestoreButton restireBtn;
    /// <summary>
    /// restireBtn and cancelSubscriptionBtn share the RestoreButton class. Both bind through the
    /// one RestoreButton registration and differ only by child index.
    /// </summary>
    public RestoreButton cancelSubscriptionBtn;
    public SupportButton supportBtn;
    public UserNameNode userNameNode;

    public const string URL = "ui://oo5yv8k9l1yb0";

    public static SettingNode CreateInstance()
    {
        return (SettingNode)UIPackage.CreateObject("SettingUI", "SettingNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        // Controller and child indices count separately: status is controller 0, while child 0 is
        // left unbound and bg starts at child 1.
        status = GetControllerAt(0);
        bg = (GImage)GetChildAt(1);
        languageLabel = (GTextField)GetChildAt(2);
        // Each custom-typed child below casts only if BindAll registered its item before this node
        // was created. An unregistered item comes back as its base FairyGUI type, and the cast
        // throws.
        languageBtn = (LanguageComboBoxNode)GetChildAt(3);
        musicBtn = (MusicComboBoxButton)GetChildAt(4);
        soundBtn = (SoundComboBoxButton)GetChildAt(5);
        restireBtn = (RestoreButton)GetChildAt(6);
        cancelSubscriptionBtn = (RestoreButton)GetChildAt(7);
        supportBtn = (SupportButton)GetChildAt(8);
        userNameNode = (UserNameNode)GetChildAt(9);
    }
}
}

namespace SettingUI
{
public class SettingUIBinder
{
    /// <summary>
    /// Call once before the package creates any of these objects. Items created before this call
    /// are built as their base FairyGUI types, and later casts to these classes fail.
    /// </summary>
    public static void BindAll()
    {
        UIObjectFactory.SetPackageItemExtension(LanguageComboBoxNodeItem.URL, typeof(LanguageComboBoxNodeItem));
        UIObjectFactory.SetPackageItemExtension(LanguageComboBoxNodePopup.URL, typeof(LanguageComboBoxNodePopup));
        UIObjectFactory.SetPackageItemExtension(LanguageComboBoxNode.URL, typeof(LanguageComboBoxNode));
        UIObjectFactory.SetPackageItemExtension(MusicComboBoxButton.URL, typeof(MusicComboBoxButton));
        UIObjectFactory.SetPackageItemExtension(SoundComboBoxButton.URL, typeof(SoundComboBoxButton));
        UIObjectFactory.SetPackageItemExtension(RestoreButton.URL, typeof(RestoreButton));
        UIObjectFactory.SetPackageItemExtension(SupportButton.URL, typeof(SupportButton));
        UIObjectFactory.SetPackageItemExtension(UserNameNode.URL, typeof(UserNameNode));
        UIObjectFactory.SetPackageItemExtension(LanguageButton.URL, typeof(LanguageButton));
        UIObjectFactory.SetPackageItemExtension(LanguageCellNode.URL, typeof(LanguageCellNode));
        UIObjectFactory.SetPackageItemExtension(SettingMainNode.URL, typeof(SettingMainNode));
        UIObjectFactory.SetPackageItemExtension(SettingNode.URL, typeof(SettingNode));
    }
}
}

namespace SettingUI
{
public class SoundComboBoxButton : GButton
{
    public GImage bg;
    public GImage bg1;
    public GImage getIcon;
    public GTextField titleLabel;
    public GGroup titleGroup;

    public const string URL = "ui://oo5yv8k9cabza";

    public static SoundComboBoxButton CreateInstance()
    {
        return (SoundComboBoxButton)UIPackage.CreateObject("SettingUI", "SoundComboBoxButton");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        bg = (GImage)GetChildAt(0);
        bg1 = (GImage)GetChildAt(1);
        getIcon = (GImage)GetChildAt(2);
        titleLabel = (GTextField)GetChildAt(3);
        // Same layout as MusicComboBoxButton: index 4 is unbound and the group is read from index
        // 5.
        titleGroup = (GGroup)GetChildAt(5);
    }
}
}

namespace SettingUI
{
public class SupportButton : GButton
{
    public GImage bg;

    public const string URL = "ui://oo5yv8k9cabzc";

    public static SupportButton CreateInstance()
    {
        return (SupportButton)UIPackage.CreateObject("SettingUI", "SupportButton");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        bg = (GImage)GetChildAt(0);
    }
}
}

namespace SettingUI
{
public class UserNameNode : GButton
{
    public GImage bg;
    public GTextInput userNameLabel;
    public GTextField tipsLabel;

    public const string URL = "ui://oo5yv8k9flbxf";

    public static UserNameNode CreateInstance()
    {
        return (UserNameNode)UIPackage.CreateObject("SettingUI", "UserNameNode");
    }

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);

        bg = (GImage)GetChildAt(0);
        // Index 1 is left unbound, so the text input is the third child and the tips label the
        // fourth.
        userNameLabel = (GTextInput)GetChildAt(2);
        tipsLabel = (GTextField)GetChildAt(3);
    }
}
}
