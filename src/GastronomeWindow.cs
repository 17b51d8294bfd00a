/*
 * Shows a popup for either a chef or a gourmet visitor, and the constructor that runs picks which.
 * The chef path fills in skill descriptions and artwork. The gourmet path shows a gold plate or a
 * money-multiplier reward, with a free claim button and an ad button. When a target node is given,
 * the icon flies out of that node on open and back into it on close; otherwise the base animations
 * run. Ad results come back through notifications registered in OnInit and removed in Dispose, and
 * either kind of claim records the gourmet on PopupManager, queues an interstitial and marks the
 * gourmet as finished.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using GameLib.NotificationCenter;
using GameSDK;
using GastronomeInfoUI;
using UnityEngine;
using EducationUI;
using ButtonUI;
using CommonUI;

public class GastronomeWindow : PopupWindow<GastronomeMainNode>
{
    private BaseUISource _uiSource;

    private ChefData _data;

    private ChefUIType _UIType;

    private GastronomeButton _iconNode;

    private GourmetConfig _config;

    private GastronomeHireButton _adsBtn;

    private GetButton _getBtn;

    private GastronomeRewardNode _rewardNode;

    private GObject _targetNode;

    private bool _byGourmet;

    /// <summary>
    /// Set once a reward is claimed, so the hide animation skips the fly-back and only makes the
    /// target node visible again.
    /// </summary>
    private bool _hasGetReward = false;

    /// <summary>
    /// Kept so that itemListRenderer can look items up by index after reloadSkillDesc sets the list
    /// count.
    /// </summary>
    private List<ChefUISkillDesc> _skillDescs;

    public GastronomeWindow(ChefData data, GObject targetNode = null)
    {
        _targetNode = targetNode;
        _data = data;
        _UIType = ChefUIType.Chef;
        ReloadUI();
    }

    /// <summary>
    /// Gourmet constructor; with byGourmet and no target node, the gourmet's stay status is
    /// recorded right away.
    /// </summary>
    public GastronomeWindow(GourmetConfig config, GObject targetNode = null, bool byGourmet = false)
    {
        _targetNode = targetNode;
        _config = config;
        _UIType = ChefUIType.Gourmet;
        _byGourmet = byGourmet;
        if (targetNode == null && byGourmet){
            EducationNode.Instance.mainData.setGourmetStayStatus(config);
        }
        ReloadUI();
    }

    private void ReloadUI()
    {
        _uiSource = new BaseUISource(true, "GastronomeInfoUI");
        AddUISource(_uiSource);
        PackageName = "GastronomeInfoUI";
        ResourceName = "GastronomeMainNode";
        // The small animation is chosen whenever a target node exists or byGourmet is set; if the
        // target is still null when shown, SmallShowAnimation falls back to the base animation.
        if(_targetNode != null || _byGourmet){
            windowAniType = WindowAniType.Small;
        }else{
            windowAniType = WindowAniType.Normal;
        }
    }

    protected override void SmallShowAnimation(TweenCallback callback)
    {
        // Without a live target node and parent there is nowhere to fly from, so the standard
        // small animation is used.
        if (_targetNode == null || _targetNode.isDisposed ||
            _targetNode.parent == null || _targetNode.parent.isDisposed){
            base.SmallShowAnimation(callback);
            return;
        }
        // The background starts fully transparent and is faded back in below, after the icon has
        // started moving.
        GRoot.inst.modalLayer.alpha = 0;
        _targetNode.visible = false;
        GObject targetNode = _targetNode;
        // Converts the target position into _mainNode space. When the pivot is not the anchor, xy
        // is the top-left corner, so size times pivotX is added to reach the pivot point; for
        // example, size (100, 80) with pivotX 0.5 adds (50, 40).
        Vector2 targetPos = targetNode.parent.TransformPoint(targetNode.xy, _mainNode);
        if (!targetNode.pivotAsAnchor){
            targetPos += (targetNode.size * targetNode.pivotX);
        }
        // Saves the icon's laid-out position, places the icon over the target, then tweens it back
        // over 14/60 s.
        Vector2 toPos = _iconNode.xy;
        _iconNode.xy = targetPos;
        // Batching is invalidated on every tween step so the moving icon keeps redrawing.
        _iconNode.TweenMove(toPos, 14f/60f).SetEase(EaseType.SineInOut).OnUpdate(delegate (GTweener tweener) { 
            InvalidateBatchingState(); 
        });
        // The fade to BackgroundAlpha waits 10/60 s and lasts 8/60 s, so it ends at 18/60 s, after
        // the 14/60 s move.
        GRoot.inst.modalLayer.TweenFade(BackgroundAlpha, 8f/60f).SetDelay(10f/60f).SetEase(EaseType.SineInOut);
        // The show callback follows showInAni, not the icon tween.
        _mainNode.showInAni.Play( delegate() {
            callback();
        });
    }

    protected override void SmallDoHideAnimation()
    {
        if (_targetNode == null || _targetNode.isDisposed ||
            _targetNode.parent == null || _targetNode.parent.isDisposed
        ){
            base.SmallDoHideAnimation();
            return;
        }
        if (_hasGetReward){
            if (_targetNode != null){
                _targetNode.visible = true;
            }
            base.SmallDoHideAnimation();
            return;
        }
        // Hides the body and close button and blocks touches, so that only the icon is seen flying
        // back.
        GRoot.inst.modalLayer.alpha = 0;
        _mainNode.touchable = false;
        _mainNode.mainNode.visible = false;
        _mainNode.closeButton.visible = false;

        GObject targetNode = _targetNode;
        // Scales the icon to the target's width on both axes; for example, a target 60 wide and an
        // icon 120 wide give 0.5.
        float ratio = targetNode.actualWidth/_iconNode.actualWidth;
        Vector2 targetPos = targetNode.parent.TransformPoint(targetNode.xy, _mainNode);
        if (!targetNode.pivotAsAnchor){
            targetPos += (targetNode.size * targetNode.pivotX);
        }
        _iconNode.TweenScale(new Vector2(ratio, ratio), 14f/60f).SetEase(EaseType.SineInOut);
        // The target is revealed only after the icon lands on it, and then the window closes.
        _iconNode.TweenMove(targetPos, 14f/60f).SetEase(EaseType.SineInOut).OnComplete(delegate (GTweener tweener) {
            _targetNode.visible = true;
            CloseAndDispose();
        });
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        // Removes the two registrations made in OnInit.
        NotificationCenter.Default.RemoveRegister("PlayRewardAdResult", this);
        NotificationCenter.Default.RemoveRegister("AgainRequestRewardSuccess", this);
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _adsBtn = _mainNode.mainNode.adsBtn as GastronomeHireButton;
        _getBtn = _mainNode.mainNode.getBtn as GetButton;
        // The item renderer has to be in place before reloadSkillDesc sets numItems.
        startSkillDesc();
        _getBtn.onClick.Add(getBtnEvent);
        _adsBtn.onClick.Add(adBtnEvent);
        _rewardNode = _mainNode.mainNode.rewardIconNode as GastronomeRewardNode;
        _iconNode = _mainNode.iconNode as GastronomeButton;

        if (_UIType == ChefUIType.Chef){
            reloadChefView();
        }else{
            reloadGourmetView();
        }

        NotificationCenter.Default.Register("PlayRewardAdResult", this, playAdResult);
        NotificationCenter.Default.Register("AgainRequestRewardSuccess", this, againRequestRewardSuccess);
    }

    /// <summary>
    /// A repeated reward request runs the ad button flow again.
    /// </summary>
    private void againRequestRewardSuccess(NotificationMessage msg){
        adBtnEvent();
    }

    /// <summary>
    /// Chef windows leave the ad button alone; for gourmets it becomes touchable and returns to its
    /// first status page.
    /// </summary>
    private void reloadBtnAdStatus(NotificationMessage msg = null){
        if (_UIType == ChefUIType.Chef){
            return;
        }
        _adsBtn.touchable = true;
        _adsBtn.status.selectedIndex = 0;
    }

    /// <summary>
    /// UserInfo is read as a bool. On success the reward is claimed as ad-based and the window
    /// closes; on failure the window and background that adBtnEvent hid are shown again and the ad
    /// button is reset.
    /// </summary>
    private void playAdResult(NotificationMessage msg){
        if (_UIType == ChefUIType.Chef){
            return;
        }
        bool isSuccess = ObjectConvert.toBool(msg.UserInfo);
        if (isSuccess){
            if (_config != null){
                _hasGetReward = true;
                SingletonData<PopupManager>.Instance.NewGetGourmetId = _config.id;
                SingletonData<PopupManager>.Instance.HasGetGourmetByAds = true;
                SingletonData<PopupManager>.Instance.AddPopupOption(PopupNodeOption.Interstitial);
                if (_config.type == "reward"){
                    RewardAdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "internet_star_plate");
                }else{
                    RewardAdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "internet_star_2x");    
                }
                EducationNode.Instance.mainData.setGourmetOverStatus();
            }
            // Runs after _hasGetReward is set, so the hide animation skips the fly-back.
            CloseBtnEvent();
        }else{
            visible = true;
            GRoot.inst.modalLayer.alpha = BackgroundAlpha;
            reloadBtnAdStatus();
        }
    }


    private void reloadGourmetView(){
        _iconNode.bgColorStatus.selectedPage = "red";
        _mainNode.mainNode.status.selectedPage = "gourmet";
        reloadBtnAdStatus();
        // For "reward", the reward node shows the free food count and the ad button shows the
        // larger ad count. Any other type shows the ad duration and the two multipliers, cut to
        // ints by the casts, so 2.5 shows as 2.
        if (_config.type == "reward"){
            _rewardNode.iconStatus.selectedPage = "goldPlate";
            _rewardNode.title.text = Common.LocalizedStringForKey("gold Plate");
            double adsTotal = EducationNode.Instance.mainData.claimGourmetRewardFoodCount(_config, true);
            double noAdsTotal = EducationNode.Instance.mainData.claimGourmetRewardFoodCount(_config, false);
            _rewardNode.countLabel.text = string.Format("+{0}", noAdsTotal);
            _adsBtn.title = string.Format("{0} +{1}", Common.LocalizedStringForKey("Get"), adsTotal);
        }else{
            _rewardNode.iconStatus.selectedPage = "money";
            _rewardNode.title.text = string.Format(Common.LocalizedStringForKey("[color=#E44869]{0}[/color] Promotion"), string.Format("{0}{1}", (int)_config.adsDuration, ConfigHandler<LocalizableDataHandler>.Instance.TimeUnitS));
            _rewardNode.countLabel.text = string.Format(Common.LocalizedStringForKey("x{0}"), (int)_config.noAdsMultiple);
            _adsBtn.title = string.Format("{0} x{1}", Common.LocalizedStringForKey("Get"), (int)_config.adsMultiple);
        }
        // Title, description and icon come from the right-side button data; if there is none,
        // these keep their package defaults.
        RightButtonUIData rightButtonUIData = EducationNode.Instance.mainData.getRightButtonUIData(_config);
        if (rightButtonUIData != null){
            reloadUIData(rightButtonUIData.objectConfig);
        }
    }

    private void reloadChefView(){
        _iconNode.bgColorStatus.selectedPage = "blue";
        _mainNode.mainNode.status.selectedPage = "chef";
        ChefUIData chefUIData = EducationNode.Instance.mainData.getChefUIData(_data);
        reloadSkillDesc(chefUIData.skillDescs);
        reloadUIData(chefUIData.objectConfig);
    }

    private void reloadUIData(ObjectConfig objectConfig){
        if (objectConfig == null){
            return;
        }
        _mainNode.mainNode.titleNode.text = Common.LocalizedStringForKey(objectConfig.Title);
        _mainNode.mainNode.descLabel.text = Common.LocalizedStringForKey(objectConfig.Desc);
        _iconNode.iconNode.iconNode.url = objectConfig.FullUrl;
    }

    private void adBtnEvent(){
        if (_UIType == ChefUIType.Chef){
            return;
        }
        // The window and background are hidden only when ShowVideoAd reports the ad is playing;
        // the outcome comes back through PlayRewardAdResult.
        bool isPlaying = SingletonData<RewardAdsManager>.Instance.ShowVideoAd();
        if (isPlaying){
            visible = false;
            GRoot.inst.modalLayer.alpha = 0;
        }

        //看广告的统计
        if (_config.type == "reward")
        {
            ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, 
                                                "ad_gourmet_plate_click", 
                                                educationData.currentMaxId);
        }else if (_config.type == "multipleGold"){
            ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, 
                                                "ad_gourmet_multiple_click", 
                                                educationData.currentMaxId);
        }
    }

    /// <summary>
    /// The free claim records HasGetGourmetByAds as false. Here the close starts before the gourmet
    /// is marked finished, which is the reverse of the order in playAdResult.
    /// </summary>
    private void getBtnEvent()
    {
        _hasGetReward = true;
        SingletonData<PopupManager>.Instance.NewGetGourmetId = _config.id;
        SingletonData<PopupManager>.Instance.HasGetGourmetByAds = false;
        SingletonData<PopupManager>.Instance.AddPopupOption(PopupNodeOption.Interstitial);
        CloseBtnEvent();
        EducationNode.Instance.mainData.setGourmetOverStatus();
    }

    public override void CloseBtnEvent()
    {
        // For gourmet-opened windows the target is fetched again at close, so the icon flies to
        // whichever right-side button belongs to that gourmet at that moment.
        if (_byGourmet){
            _targetNode = EducationNode.Instance.GetRightButtonByGourmet();
        }
        base.CloseBtnEvent();
    }

    private void startSkillDesc()
    {
        _mainNode.mainNode.skillDescList.itemRenderer = itemListRenderer;
    }

    private void reloadSkillDesc(List<ChefUISkillDesc> skillDescs)
    {
        _skillDescs = skillDescs;
        _mainNode.mainNode.skillDescList.numItems = _skillDescs.Count;
    }

    /// <summary>
    /// label1 takes string3 and label2 takes string2, and the node height follows label2.
    /// </summary>
    private void itemListRenderer(int index, GObject obj)
    {
        GastronomeSkillDescNode node = (GastronomeSkillDescNode)obj;
        ChefUISkillDesc data = _skillDescs[index];
        node.label1.text = data.string3;
        node.label2.text = data.string2;
        node.height = node.label2.height;
        // Multi-line text moves label2 down by 100/140 of its height gap to label1; for heights 84
        // and 28 the gap is 56 and the shift is 40.
        if (data.string2.Contains("\n")){
            node.label2.xy = new Vector2(node.label2.x, node.label2.y + (node.label2.height - node.label1.height)*100f/140f);
        }
    }
}
