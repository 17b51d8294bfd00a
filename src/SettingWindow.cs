using System;
using System.Collections.Generic;
using CommonUI;
using UnityEngine;
using FairyGUI;
using Crosstales.BWF.Manager;
using GamePurchasing;

public class SettingWindow : PopupWindow<SettingUI.SettingMainNode> {
    BaseUISource _uiSource;
    List<LocalizableConfig> _languageList;

    public SettingWindow() {
        _uiSource = new BaseUISource(true, new string[] { "SettingUI" });
        AddUISource(_uiSource);
        PackageName = "SettingUI";
        ResourceName = "SettingMainNode";
    }

    public override void Dispose() {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit() {
        base.OnInit();

        // language
        _mainNode.mainNode.languageBtn.onChanged.Add(LanguageBtnEvent);
        // The picker index follows the order of the language list; it stays at 0 if the current
        // language is not in it.
        var currentLanguage = Common.GetCurrentLanguage();
        _languageList = ConfigHandler<LocalizableDataHandler>.Instance.GetLanguageList();
        var labels = new List<string>();
        var values = new List<string>();
        var selectIndex = 0;
        var index = 0;
        foreach (var language in _languageList) {
            labels.Add(Common.LocalizedStringForKey(language.Title));
            values.Add(language.FileName);
            if (language.FileName == currentLanguage) {
                selectIndex = index;
            }
            index += 1;
        }
        _mainNode.mainNode.languageBtn.items = labels.ToArray();
        _mainNode.mainNode.languageBtn.values = values.ToArray();
        _mainNode.mainNode.languageBtn.selectedIndex = selectIndex;

        // sound
        _mainNode.mainNode.musicBtn.onClick.Add(MusicBtnEvent);
        _mainNode.mainNode.soundBtn.onClick.Add(SoundEffectBtnEvent);
        ReloadGameVoiceView();

        // restore
        _mainNode.mainNode.restireBtn.onClick.Add(RestoreBtnEvent);

        _mainNode.mainNode.cancelSubscriptionBtn.onClick.Add(CancelSubscriptionBtnEvent);

        // support
        _mainNode.mainNode.supportBtn.onClick.Add(GotoFeedback);

        // userName
        ReloadNameView();
        _mainNode.mainNode.userNameNode.onClick.Add(UpdateNameEvent);
        _mainNode.mainNode.userNameNode.userNameLabel.inputTextField.onSubmit.Add(onSubmitEvent);
        _mainNode.mainNode.userNameNode.userNameLabel.onFocusOut.Add(onFocusOutEvent);

        // publishChannel
#if UNITY_IOS
        _mainNode.mainNode.status.selectedPage = "ios";
#else
        // Every other platform shows the android page.
        _mainNode.mainNode.status.selectedPage = "android";
#endif
    }

    void ReloadNameView() {
        var userName = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.restaurantName;
        _mainNode.mainNode.userNameNode.userNameLabel.text = userName;
    }

    void UpdateNameEvent() {
        // While the name is being edited, quitting and both close buttons are blocked;
        // onFocusOutEvent turns them back on.
        CanAppQuit = false;
        _mainNode.fullScreenCloseButton.touchable = false;
        _mainNode.closeButton.touchable = false;
        _mainNode.mainNode.userNameNode.userNameLabel.touchable = true;
        // Put the caret after the last character so typing appends to the current name.
        _mainNode.mainNode.userNameNode.userNameLabel.caretPosition = _mainNode.mainNode.userNameNode.userNameLabel.text.Length;
        _mainNode.mainNode.userNameNode.userNameLabel.RequestFocus();
    }

    void onSubmitEvent(EventContext context) {
        ModifiedName(_mainNode.mainNode.userNameNode.userNameLabel.text);
    }

    void onFocusOutEvent(EventContext context) {
        CanAppQuit = true;
        _mainNode.fullScreenCloseButton.touchable = true;
        _mainNode.closeButton.touchable = true;
        // Leaving the field also saves, so a submit followed by focus loss can call ModifiedName
        // twice with the same text.
        ModifiedName(_mainNode.mainNode.userNameNode.userNameLabel.text);
    }

    void ModifiedName(string name) {
        // An empty name is ignored and the stored name stays in the field.
        if (name == null || name == string.Empty) {
            ReloadNameView();
            return;
        }
        // A rejected name is put back to the stored one before the error notice is shown.
        var isBad = BadWordManager.Contains(name);
        if (isBad) {
            ReloadNameView();
            EducationUI.EducationNode.Instance.showNoticeInformationNodeByErrorCode(ServerErrorCode.ILLEGAL_NAME);
            return;
        }
        // The limit counts UTF-8 length, not characters, so a name with multibyte characters hits
        // 20 with fewer than 20 characters.
        var length = name.GetUTF8Length();
        if (length > 20 || length <= 0) {
            ReloadNameView();
            EducationUI.EducationNode.Instance.showNoticeInformationNodeByErrorCode(ServerErrorCode.ILLEGAL_NAME);
            return;
        }
        DataHandler<UserBaseDataHandler>.Instance.UpdateRestaurantName(name);
        ReloadNameView();
        EducationUI.EducationNode.Instance.updateUserNameUI();
        EducationUI.EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("modified successful!"));
    }

    void LanguageBtnEvent() {
        ChangeLanguage(_mainNode.mainNode.languageBtn.value);
    }

    void ListItemRenderer(int index, GObject obj) {
        var data = _languageList.objectValue<LocalizableConfig>(index);
        var fileName = data.FileName;
        var isSelectLanguageStatus = ConfigHandler<LocalizableDataHandler>.Instance.IsSelectLanguageStatus(fileName);
        var cell = obj as SettingUI.LanguageCellNode;
        cell.title = Common.LocalizedStringForKey(data.Title);
        cell.selectStatus.selectedIndex = isSelectLanguageStatus ? 1 : 0;
        cell.data = data;
    }

    void onClickLanguageItem(EventContext context) {
        var item = context.data as SettingUI.LanguageCellNode;
        var dict = item.data as LocalizableConfig;

        var currentLanguage = Common.GetCurrentLanguage();
        if (dict.FileName == currentLanguage) {
            return;
        }
        var title = Common.LocalizedStringForKey("LANGUAGE SETTINGS");
        var message = Common.LocalizedStringForKey("ARE YOU SURE YOU WANT TO CHANGE THE LANGUAGE SETTINGS?");
        var alert = new SimpleAlertWindow(title, message,
                            () => ChangeLanguage(dict.FileName), null);
        SingletonData<PopupManager>.Instance.ShowWindow(alert);
    }

    void ChangeLanguage(string fileName) {
        // The order matters: windows and the guide layer are removed before the common package is
        // unloaded, and the language is set and its strings reloaded before caches are cleared and
        // modules and fonts are rebuilt.
        SingletonData<PopupManager>.Instance.HideAllWindow();
        Global.Instance.RemoveGuideLayerNode();

        SingletonData<SettingManager>.Instance.RemoveCommonPackage();
        Common.SetCurrentLanguage(fileName);
        ConfigHandler<LocalizableDataHandler>.Instance.ReloadCurrentLocalizable();
        ConfigHandler<LocalizableDataHandler>.Instance.ReloadFairyLocalizable();

        SingletonData<CacheManager>.Instance.CleanLanguageCaches();

        ConfigHandler<ModuleManager>.Instance.ChangeLanguage();
        SingletonData<SettingManager>.Instance.SetDefaultFont(fileName);
        // The common package is added again only after the default font for the new language is
        // set.
        SingletonData<SettingManager>.Instance.AddCommonPackage();

        Global.Instance.CreateGuideLayerNode();
        DataHandler<UserBaseDataHandler>.Instance.CheckSocialType();
        // Reloading the main scene redraws all UI in the new language.
        SingletonData<PopupManager>.Instance.ReloadEducationScene("main");
    }

    // voice
    void MusicBtnEvent() {
        var isMusic = SoundManager.getMusicSwitchSetting();
        SoundManager.setMusicSwitchSetting(!isMusic);
        // The new switch value is applied to playback right away, not only saved.
        SoundManager.configMusic();
        ReloadGameVoiceView();
    }

    void SoundEffectBtnEvent() {
        var isSFX = SoundManager.getSFXSwitchSetting();
        SoundManager.setSFXSwitchSetting(!isSFX);
        SoundManager.configSFX();
        ReloadGameVoiceView();
    }

    void ReloadGameVoiceView() {
        var isMusic = SoundManager.getMusicSwitchSetting();
        _mainNode.mainNode.musicBtn.selected = isMusic;
        var isSFX = SoundManager.getSFXSwitchSetting();
        _mainNode.mainNode.soundBtn.selected = isSFX;
    }

    void RestoreBtnEvent() {
        // With nothing to restore, a tips alert is shown instead of calling the store.
        if (SingletonData<IAPManager>.Instance.NeedRestoreButton()) {
            SingletonData<IAPManager>.Instance.RestorePurchasedProducts(OnRestoredSubscription);
        } else {
            var alert = new SimpleAlertWindow(string.Empty, Common.LocalizedStringForKey("unsubscribedtips"));
            SingletonData<PopupManager>.Instance.ShowWindow(alert);
        }
    }

    void OnRestoredSubscription(bool success) {
        Debug.Log("OnRestoredSubscription");
    }

    void CancelSubscriptionBtnEvent() {
        Application.OpenURL("itms-apps://apps.apple.com/account/subscriptions");
    }

    // support
    void GotoFeedback() {
        var title = string.Format(Common.LocalizedStringForKey("{0} feedback"), Common.LocalizedStringForKey("AppName"));
        var email = string.Empty;
        var body = string.Format(Common.LocalizedStringForKey("version:{0}"), Application.version);
        var okLabel = Common.LocalizedStringForKey("OkTitle");
        var noLabel = Common.LocalizedStringForKey("CancelTitle");
        var yesLabel = Common.LocalizedStringForKey("OkTitle");
        var iap = SingletonData<IAPManager>.Instance;
        iap.SendMail(title, email, body, okLabel, noLabel, yesLabel);
    }
}
