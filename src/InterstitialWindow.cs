/*
 * Plays a reward animation once and closes itself at the end, granting the reward as it hides.
 * Three constructors set the content: a gourmet config, a bare type, or a queue of key/count
 * rewards. In queue mode each window claims the first entry and, if any remain, gives the rest
 * back to PopupManager for another popup. App quitting is blocked while the window is up.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using GameSDK;
using InterstitialUI;
using UnityEngine;
using EducationUI;

public class InterstitialWindow : PopupWindow<InterstitialMainNode>
{
    private BaseUISource _uiSource;

    private InterstitialType _UIType;

    private GourmetConfig _config;

    private InterstitialNode _contentNode;

    private bool _byAds;

    private List<ObjectKeyCount> _insertKeyCountList;

    private bool _isInsert;

    public InterstitialWindow(GourmetConfig config, bool byAds)
    {
        ReloadUI();
        _config = config;
        // A "reward" config shows as a gold plate, and any other type shows as money.
        if (config.type == "reward"){
            _UIType = InterstitialType.GoldPlate;
        }else{
            _UIType = InterstitialType.Money;
        }
        _byAds = byAds;
    }

    /// <summary>
    /// This constructor sets no config, so hiding grants nothing and GoldPlate or Money types show
    /// the prop page.
    /// </summary>
    public InterstitialWindow(InterstitialType type)
    {
        ReloadUI();
        _UIType = type;
    }

    public InterstitialWindow(List<ObjectKeyCount> insertKeyCountList)
    {
        ReloadUI();
        _isInsert = true;
        _insertKeyCountList = insertKeyCountList;
    }

    private void ReloadUI()
    {
        _uiSource = new BaseUISource(true, "InterstitialUI");
        AddUISource(_uiSource);
        PackageName = "InterstitialUI";
        ResourceName = "InterstitialMainNode";
        CanAppQuit = false;
        ProhibitAppQuit = true;
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void DoShowAnimation()
    {
        FairyGUIAction.stopAllActions(GRoot.inst.modalLayer);
        // The window closes itself when the show animation ends, with no user input.
        _mainNode.mainNode.showAni.Play(CloseBtnEvent);
    }

    protected override void DoHideAnimation()
    {
        // The gourmet reward is granted only outside LineUp and queue mode, and only with a
        // config; byAds chooses which amounts apply.
        if (_UIType != InterstitialType.LineUp && _config != null && !_isInsert){
            SingletonData<PopupManager>.Instance.NewGetGourmetId = _config.id;
            EducationNode.Instance.mainData.claimGourmetReward(_config, _byAds);
        }else if (_isInsert && _insertKeyCountList != null && _insertKeyCountList.Count > 0){
            ObjectKeyCount obj = _insertKeyCountList[0];
            educationData.claimReward(obj);
            // The claimed head is removed, and that same list is handed to PopupManager when
            // entries remain, so each popup claims one entry.
            _insertKeyCountList.RemoveAt(0);
            if (_insertKeyCountList.Count > 0){
                SingletonData<PopupManager>.Instance.InsertKeyCountList = _insertKeyCountList;
                SingletonData<PopupManager>.Instance.AddPopupOption(PopupNodeOption.InterstitialTurntable);
			}
        }
        CloseAndDispose();
    }

    /// <summary>
    /// The "standby" hook marks the window as shown partway through the animation.
    /// </summary>
    private void StandbyHook(){
        OnShown();
    }

    /// <summary>
    /// The background fades out only if no second window is waiting behind this one.
    /// </summary>
    private void EndHook(){
        IPopupWindow window = SingletonData<PopupManager>.Instance.GetSecondWindow();
        if ( window == null){
            GRoot.inst.modalLayer.TweenFade(0, 10f/60f);
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        _contentNode = _mainNode.mainNode;
        _contentNode.aniStatus.selectedIndex = 1;
        
        // Both hooks are set before the animation can play in DoShowAnimation.
        _contentNode.showAni.invalidateBatchingEveryFrame = true;
        _contentNode.showAni.SetHook("standby", StandbyHook);
        _contentNode.showAni.SetHook("endHook", EndHook);
        if (_isInsert){
            insertReloadView();
        }else{
            reloadView();
        }
    }

    private void insertReloadView(){
        if (_insertKeyCountList == null || _insertKeyCountList.Count == 0){
            return;
        }
        ObjectKeyCount objKeyCount = _insertKeyCountList[0];
        _contentNode.gourmentIcon.url = null;
        ObjectConfig config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(objKeyCount.Key);

        // Food shows a gold plate with its count. multipleGold shows Fid as the multiplier and
        // Count as seconds. Any other type leaves the status page as it is.
        if (config.Type == "food"){
            _contentNode.status.selectedPage = "goldPlate";
            _contentNode.goldPlateNode.countLabel.text = string.Format(Common.LocalizedStringForKey("x{0}"), objKeyCount.Count);
        }else if (config.Type == "multipleSpeed"){
            _contentNode.status.selectedPage = "prop";

        }else if (config.Type == "multipleGold"){
            _contentNode.status.selectedPage = "money";
            _contentNode.moneyNode.titleLabel.text = string.Format(Common.LocalizedStringForKey("x{0} for {1} second!!!"), config.Fid, objKeyCount.Count);
        }
    }

    private void reloadView(){
        if (_UIType == InterstitialType.GoldPlate && _config != null){
            _contentNode.status.selectedPage = "goldPlate";
            double foodCount = EducationNode.Instance.mainData.claimGourmetRewardFoodCount(_config, _byAds);
            _contentNode.goldPlateNode.countLabel.text = string.Format(Common.LocalizedStringForKey("x{0}"), foodCount);
        }else if (_UIType == InterstitialType.Money && _config != null){
            _contentNode.status.selectedPage = "money";
            // byAds picks the ad or no-ad multiplier and duration, and both are cut to ints for
            // display.
            float multiple = _byAds ? _config.adsMultiple : _config.noAdsMultiple;
            float duration = _byAds ? _config.adsDuration : _config.noAdsDuration;
            _contentNode.moneyNode.titleLabel.text = string.Format(Common.LocalizedStringForKey("x{0} for {1} second!!!"), (int)multiple, (int)duration);
        }else{
            _contentNode.status.selectedPage = "prop";
        }
    }
}
