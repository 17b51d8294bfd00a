/*
 * Drives the settings window, the Facebook window, the shop's social row, the language switch,
 * renaming and the rating popup, and checks saved settings and the lines printed on the console.
 * Printed swaps Console.Out around one tap to capture shares, opened pages and mails. Rename types
 * into the name field. RateShown closes popups until the rating window appears.
 */
using System;
using System.IO;
using EducationUI;
using FairyGUI;
using Xunit;

public class SettingsTests
{
    const string Main = "EducationAdapterNode/adaoterNode/mainNode/";
    const string Setting = "SettingWindow/SettingMainNode/mainNode/";
    const string Facebook = "FacebookWindow/FacebookMainNode/mainNode/";

    static EducationData Data => EducationNode.Instance.mainData;

    // What the program prints while tapping path (the device stand-ins print shares, pages and mails).
    static string Printed(string path)
    {
        var old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { GameRun.Tap(path); } finally { Console.SetOut(old); }
        return output.ToString();
    }

    static string RestaurantName => DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.restaurantName;

    static void Rename(string name)
    {
        GameRun.Tap(Setting + "userNameNode");
        // The typed text goes into the name field opened by the tap above.
        Assert.StartsWith("typed", TextScreen.Type(name));
    }

    [Fact]
    public void FacebookLoginBindsTheAccountInviteSharesAndLikePaysOnce() => GameRun.Isolated(() =>
    {
        GameRun.StartInKitchen("settings-facebook");
        // The gastronome cell opens FacebookWindow.
        GameRun.Tap(Main + "gastronomeList/GastronomeSmallNode");
        GameRun.Tap(Facebook + "loginBtn");
        Assert.True(DataHandler<UserBaseDataHandler>.Instance.CheckFacebookBindSocial());
        // Logging in gives a 0.1 addition, compared to 3 decimal places.
        Assert.Equal(0.1f, DataHandler<FacebookAdditionDataHandler>.Instance.Addition, 3);
        Assert.Contains("[loginStatus=1]", TextScreen.Tree(Facebook));

        Assert.Contains("[Share] title: Invite Friend | text: Come and run a restaurant with me!", Printed(Facebook + "inviteButtonNode/updateBtn"));
        DataHandler<FacebookAdditionDataHandler>.Instance.UpdateInviteCount(15);
        // An invite count of 15 is capped at 10.
        Assert.Equal(10, DataHandler<FacebookAdditionDataHandler>.Instance.InviteCount);

        double gem = Data.getTotalGem;
        Assert.Contains("[OpenURL]", Printed(Facebook + "inviteButtonNode/likeBtn"));
        Assert.Contains("[OpenURL]", Printed(Facebook + "inviteButtonNode/likeBtn"));
        // Two taps on like add 10 gems only once.
        Assert.Equal(gem + 10, Data.getTotalGem);
    });

    [Fact]
    public void TheShopsSocialRowConnectsAndInvitesAndOpensTheInvitationWindow() => GameRun.Isolated(() =>
    {
        GameRun.StartInKitchen("settings-shop-social");
        GameRun.Tap(Main + "tableNode/shopBtn");
        GameRun.Tap("ShopWindow/ShopMainNode/mainNode/epocureTapBtn");
        // The index equals the chef count, so it names the cell after the last chef, the social
        // row.
        string cell = "ShopWindow/ShopMainNode/mainNode/list/ChefCellNode[" + Data.chefDataList.Length + "]/";
        GameRun.Tap(cell + "hireBtn");
        Assert.True(DataHandler<UserBaseDataHandler>.Instance.CheckFacebookBindSocial());
        Assert.Contains("[Share] title: Invite Friend", Printed(cell + "hireBtn"));
        GameRun.Tap(cell + "iconNode");
        Assert.Contains("[Share] title: Invite Friend", Printed("FacebookInvitationWindow/FacebookInvitationMainNode/mainNode/btn"));
    });

    [Fact]
    public void ChangingTheLanguageReloadsTheKitchenInItWhereWeChatIsNotInstalled() => GameRun.Isolated(() =>
    {
        GameRun.StartInKitchen("settings-language");
        GameRun.Tap(Main + "settingBtn");
        GameRun.Tap(Setting + "languageBtn");
        // Kept to tell the reloaded kitchen from the old one.
        var before = EducationNode.Instance;
        GameRun.Tap("LanguageComboBoxNodePopup/list/zh");
        // The language change builds a new EducationNode; the test waits for it to reach Progress.
        GameRun.RunUntil(() => EducationNode.Instance != null && EducationNode.Instance != before && EducationNode.Instance.status == GameStatus.Progress, 10);
        Assert.Equal("zh", Common.GetCurrentLanguage());
        Assert.Equal("\u597d\u53cb", Common.LocalizedStringForKey("Friends"));
        // No WeChat on the device: the social cell is gone and a login is refused.
        Assert.Equal(0, EducationNode.Instance.gastronomeList.numItems);
        Assert.False(GameSDK.ChannelManager.Instance.Login(GSLoginType.UserInitativeLogin));
        GameRun.Tap(Main + "settingBtn");
        Assert.Contains("languageBtn (LanguageComboBoxNode) \"\u4e2d\u6587\"", TextScreen.Tree(Setting));
    });

    [Fact]
    public void MusicAndSoundSwitchesStaySwitchedAfterARestart() => GameRun.Isolated(() =>
    {
        string save = GameRun.NewSave("settings-sound");
        GameRun.StartInKitchen("settings-sound", save);
        GameRun.Tap(Main + "settingBtn");
        GameRun.Tap(Setting + "musicBtn");
        GameRun.Tap(Setting + "soundBtn");
        Assert.False(SoundManager.getMusicSwitchSetting());
        Assert.False(SoundManager.getSFXSwitchSetting());

        // A restart on the same save must keep both switches off.
        GameRun.StartInKitchen("settings-sound", save);
        GameRun.Tap(Main + "settingBtn");
        Assert.Contains("musicBtn (MusicComboBoxButton) [button=up]", TextScreen.Tree(Setting));
        Assert.Contains("soundBtn (SoundComboBoxButton) [button=up]", TextScreen.Tree(Setting));
        Assert.False(SoundManager.getMusicSwitchSetting());
    });

    [Fact]
    public void RenamingSavesAValidNameAndShowsItOnTheBoard() => GameRun.Isolated(() =>
    {
        GameRun.StartInKitchen("settings-rename");
        GameRun.Tap(Main + "settingBtn");
        Rename("Bistro 7");
        Assert.Equal("Bistro 7", RestaurantName);
        GameRun.Tap("SettingWindow/SettingMainNode/closeButton");
        Assert.Contains("userLabel (GTextField) \"Bistro 7\"", TextScreen.Tree(Main + "userLevelPlateNode"));
    });

    [Theory]
    [InlineData("")]
    [InlineData("Shit Diner")]
    [InlineData("\u4e03\u4e2a\u4e09\u5b57\u8282\u7684\u5b57")]
    public void ARefusedNameKeepsTheOldOne(string name) => GameRun.Isolated((Action<string>)(refused =>
    {
        GameRun.StartInKitchen("settings-badname");
        GameRun.Tap(Main + "settingBtn");
        Rename("Bistro 7");
        Rename(refused);
        Assert.Equal("Bistro 7", RestaurantName);
        // The refused name is in neither the data nor the input field.
        Assert.Contains("userNameLabel (GTextInput) \"Bistro 7\"", TextScreen.Tree(Setting + "userNameNode"));
    }), name);

    [Fact]
    public void SupportOpensAFeedbackMail() => GameRun.Isolated(() =>
    {
        GameRun.StartInKitchen("settings-support");
        GameRun.Tap(Main + "settingBtn");
        string mail = Printed(Setting + "supportBtn");
        Assert.Contains("startActivity android.intent.action.SENDTO mailto:", mail);
        Assert.Contains("feedback", mail);
    });

    // True once the rating shows; else closes the popup on top (a new top dish brings dish and city windows first).
    static bool RateShown()
    {
        GameRun.Wait(0.5f);
        if (TextScreen.Tree("RateWindow").StartsWith("RateWindow")) return true;
        if (GRoot.inst.GetTopWindow() is Window top)
            GameRun.Tap(top.GetType().Name + "/" + top.contentPane.GetType().Name + "/closeButton");
        return false;
    }

    static void ReachDish8AndRate(int stars)
    {
        GameRun.StartInKitchen("settings-rate");
        Assert.True(EducationNode.Instance.unitMgr.createFoodByOperate(8, FoodSource.Compound));
        // Closes up to five popups, one per failed check, waiting for the rating window.
        for (int i = 0; i < 5 && !RateShown(); i++) { }
        GameRun.Tap("RateWindow/RateMainNode/mainNode/star" + stars);
    }

    [Fact]
    public void RatingFiveStarsOpensTheReviewPageOnce() => GameRun.Isolated(() =>
    {
        ReachDish8AndRate(5);
        Assert.Contains("[OpenURL]", Printed("RateWindow/RateMainNode/mainNode/rateBtn"));
        // One popup recorded after rating.
        Assert.Equal(1, DataHandler<StatDataHandler>.Instance.popupRateWindowCount);
        Assert.True(EducationNode.Instance.unitMgr.createFoodByOperate(9, FoodSource.Compound));
        // Dish 9 brings no second rating popup over three checks.
        for (int i = 0; i < 3; i++) Assert.False(RateShown());
    });

    [Fact]
    public void RatingTwoStarsOpensTheFeedbackMail() => GameRun.Isolated(() =>
    {
        ReachDish8AndRate(2);
        GameRun.Tap("RateWindow/RateMainNode/mainNode/rateBtn");
        // Two stars lead to an alert whose confirm opens a mail.
        Assert.Contains("mailto:", Printed("SimpleAlertWindow/AlertNode/contentNode/confirmButton"));
    });
}
