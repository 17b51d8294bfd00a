/*
 * Runs the turntable window, which spins for gems, free once when the guide flag is set, or after
 * a reward ad. Both paths draw rewards from educationData, animate the wheel to the chosen slot
 * and then show the rewards in a ResourceGetWindow. While the wheel turns, both buttons are
 * disabled and _isStopCloseWindow blocks CloseBtnEvent. Ad counts and the refresh timer come from
 * turntableData events and the PlayRewardAdResult notification, and Dispose removes all of these
 * subscriptions.
 */
using UnityEngine;
using FairyGUI;
using TurntableUI;
using ButtonUI;
using GameLib.NotificationCenter;

public class TurntableWindow : PopupWindow<TurntableMainNode>
{
    private BaseUISource _uiSource;
    private AdButton2 _adButton;
    private ObjectKeyCount _costKeyCount;
    private bool _isStopCloseWindow;//停止关闭窗体,防止奖励崩溃
    private bool _freeGem;
    public TurntableWindow() : base()
    {
        _uiSource = new BaseUISource(true, new string[] { "TurntableUI" });
        AddUISource(_uiSource);
        PackageName = "TurntableUI";
        ResourceName = "TurntableMainNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        NotificationCenter.Default.RemoveRegister("PlayRewardAdResult", this);
        NotificationCenter.Default.RemoveRegister("AgainRequestRewardSuccess", this);
        educationData.turntableData.onTurntableRefreshOverEvent -= refreshOverEvent;
        educationData.turntableData.onTurntableRefreshUpdateEvent -= refreshUpdateEvent;
        base.Dispose();
    }
    protected override void OnInit()
    {
        base.OnInit();
        // When IsGuide10 is set, the first gem spin costs nothing and the button reads "Free".
        _freeGem = DataHandler<GuideDataHandler>.Instance.IsGuide10;
        _mainNode.mainNode.gemBtn.onClick.Add(gemBtnEvent);
        _adButton = _mainNode.mainNode.adBtn as AdButton2;
        _mainNode.mainNode.adBtn.onClick.Add(adBtnEvent);
        _mainNode.reloadData();
        // Only the first cost entry is used, both for the label and for the charge.
        _costKeyCount = educationData.turntableData.config.costList[0];
        _mainNode.mainNode.gemBtn.text = _costKeyCount.IntCount.ToString();
        if (_freeGem)
        {
            _mainNode.mainNode.gemBtn.text = Common.LocalizedStringForKey("Free", true);
        }
        reloadAdBtnStatus();
        NotificationCenter.Default.Register("PlayRewardAdResult", this, playAdResult);
        NotificationCenter.Default.Register("AgainRequestRewardSuccess", this, againRequest);

        educationData.turntableData.onTurntableRefreshOverEvent += refreshOverEvent;
        educationData.turntableData.onTurntableRefreshUpdateEvent += refreshUpdateEvent;
    }

    private void refreshOverEvent()
    {
        reloadAdBtnStatus();
    }

    private void refreshUpdateEvent()
    {
        // Each update event from turntableData shows refreshRemainTime in the ClockHour format
        // after "Next free spin:".
        string remainTimeString = DateTimeFormatter.ClockHour.GetFormatString(educationData.turntableData.refreshRemainTime);
        _mainNode.mainNode.timeLabel.text = string.Format(Common.LocalizedStringForKey("Next free spin:{0}", true), remainTimeString);
    }

    private void gemBtnEvent()
    {
        if (_freeGem == false)
        {
            if (educationData.checkGemEnough(_costKeyCount.Count) == false)
            {
                EducationUI.EducationNode.Instance.shopProductEvent();
                return;
            }
            educationData.costGem(_costKeyCount.Count);
        }
        else
        {
            // Using the free spin clears the flag and puts the price back on the button, so later
            // spins are charged.
            _freeGem = false;
            _mainNode.mainNode.gemBtn.text = _costKeyCount.IntCount.ToString();
        }
        _mainNode.mainNode.gemBtn.touchable = false;
        _adButton.touchable = false;
        _isStopCloseWindow = true;

        int index = 1;
        // The returned index is 1-based and playAni takes a 0-based slot, so index 3 turns the
        // wheel to slot 2.
        var rewards = educationData.getTurntableRewards(out index);
        _mainNode.playAni(index - 1, () =>
        {
            var reward = new ResourceGetWindow(rewards, false, false, true);
            PopupManager.Instance.ShowWindow(reward);
            _isStopCloseWindow = false;
            _mainNode.mainNode.gemBtn.touchable = true;
            _adButton.touchable = true;
        });
        GuideDataHandler.PostNotification("TurntableWindowTapGemNotification", null, null);
    }

    private void playAdResult(NotificationMessage msg)
    {
        // UserInfo is read as a bool with false as the default; a failed or missing result
        // restores the buttons without spinning.
        bool ret = ObjectConvert.toBool(msg.UserInfo, false);
        if (ret)
        {
            _isStopCloseWindow = true;
            // A watched ad uses up one turntable count before the spin. The callback reloads the
            // ad button status, which also re-enables that button.
            educationData.expendTurntableCount();
            int index = 1;
            var rewards = educationData.getTurntableRewards(out index);
            _mainNode.playAni(index - 1, () =>
            {
                var reward = new ResourceGetWindow(rewards, false, false, true);
                PopupManager.Instance.ShowWindow(reward);
                _isStopCloseWindow = false;
                reloadAdBtnStatus();
                _mainNode.mainNode.gemBtn.touchable = true;
            });
            RewardAdsManager.TrackingAds(EducationUI.EducationNode.Instance.mainData.currentEventData.id,"turntable");
        }
        else
        {
            reloadAdBtnStatus();
            _mainNode.mainNode.gemBtn.touchable = true;
        }
    }

    private void againRequest(NotificationMessage msg)
    {
        // A retry notification goes through the same checks as a tap on the ad button.
        adBtnEvent();
    }

    private void adBtnEvent()
    {
        GameSDK.ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "ad_turntable_click", educationData.currentMaxId);
        if (educationData.checkTurntableCountEnough() == false)
        {
            educationNode.showNoticeInformationNodeByErrorCode(ServerErrorCode.TURNTABLE_COUNT_NOT_ENOUGH,false);
            return;
        }
        bool ret = SingletonData<RewardAdsManager>.Instance.ShowVideoAd();
        if (ret)
        {
            _adButton.touchable = false;
            _mainNode.mainNode.gemBtn.touchable = false;
            // While the ad plays, the label shows one fewer count, clamped at zero, so 3/5 reads
            // 2/5. Both buttons stay off until playAdResult.
            int tempCount = Mathf.Max(0, educationData.turntableData.currentCount - 1);
            _mainNode.mainNode.adsCountLabel.text = string.Format("({0}/{1})", tempCount, educationData.turntableData.limitCount);
        }
        else
        {
            _adButton.touchable = true;
            _mainNode.mainNode.gemBtn.touchable = true;
        }
    }

    private void reloadAdBtnStatus(NotificationMessage msg = null)
    {
        _adButton.touchable = true;
        _adButton.status.selectedIndex = 0;
        _mainNode.mainNode.adsCountLabel.text = string.Format("({0}/{1})", educationData.turntableData.currentCount, educationData.turntableData.limitCount);
        // With a limit of 5, a count of 0 selects "hideAds", 1 to 4 select "showTime", and 5 or
        // more select "normal".
        if (educationData.turntableData.currentCount == 0)
        {
            _mainNode.mainNode.status.selectedPage = "hideAds";
        }
        else if (educationData.turntableData.currentCount < educationData.turntableData.limitCount)
        {
            _mainNode.mainNode.status.selectedPage = "showTime";
        }
        else
        {
            _mainNode.mainNode.status.selectedPage = "normal";
        }

    }
    public override void CloseBtnEvent()
    {
        // Closing is ignored while a spin is in progress, so the window stays until the reward
        // window has been shown.
        if (_isStopCloseWindow)
        {
            return;
        }
        base.CloseBtnEvent();
    }
}
