/*
 * Offers a waiter speed-up that the player pays for with gems or earns by watching a rewarded ad.
 * OnInit reads the guide state to decide on one free use, wires both buttons, subscribes to ad
 * notifications and starts a timer that refreshes the remaining time and the bar from mainData.
 * Both paths call addSpeedup, add an InterstitialProp popup option and animate the bar. _playAni
 * keeps the timer from overwriting the bar while that tween runs. Dispose removes the
 * subscriptions and the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using DG.Tweening;
using PropUI;
using CommonUI;
using ButtonUI;
using GameLib;
using GameLib.NotificationCenter;

public class PropWindow : PopupWindow<PropMainNode>
{
    private BaseUISource _uiSource;
    private GemCostButton _gemCostBtn;
    private AdButton2 _adButton;
    /// <summary>
    /// The gem price is the first entry of speedupConfig.costList.
    /// </summary>
    private ObjectKeyCount _costKeyCount;

    private bool _freeGem;
    private bool _playAni;

    public PropWindow()
    {
        _uiSource = new BaseUISource(true, new string[] { "PropUI" });
        AddUISource(_uiSource);
        PackageName = "PropUI";
        ResourceName = "PropMainNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        NotificationCenter.Default.RemoveRegister("PlayRewardAdResult", this, null);
        NotificationCenter.Default.RemoveRegister("AgainRequestRewardSuccess", this, null);
        SingletonData<TimerManager>.Instance.Remove(RefreshTime);
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        // The free use is granted only when IsGuide3 is true as the window opens.
        _freeGem = DataHandler<GuideDataHandler>.Instance.IsGuide3;

        _gemCostBtn = _mainNode.mainNode.gemBtn as GemCostButton;
        _gemCostBtn.onClick.Add(GemCostEvent);
        _adButton = _mainNode.mainNode.adBtn as AdButton2;
        _adButton.onClick.Add(adBtnEvent);

        _costKeyCount = DataHandler<SpeedupDataHandler>.Instance.speedupConfig.costList[0];

        reloadCostGemView();
        reloadAdBtnStatus(null);
        _mainNode.mainNode.tipsLabel.text =  string.Format(Common.LocalizedStringForKey("Waiter speed X2 increased by {0} seconds!"), DataHandler<SpeedupDataHandler>.Instance.speedupConfig.interval);
        NotificationCenter.Default.Register("PlayRewardAdResult", this, playAdResult);
        NotificationCenter.Default.Register("AgainRequestRewardSuccess", this, againRequest);
        // Dispose removes this timer. RefreshTime is also called once right away so the labels are
        // filled before the first tick.
        SingletonData<TimerManager>.Instance.Add(1, -1, RefreshTime);
        RefreshTime();
    }

    private void againRequest(NotificationMessage msg)
    {
        // Shows the rewarded ad again through the same path as a button tap.
        adBtnEvent();
    }

    private void RefreshTime(object param = null)
    {
        float time = EducationUI.EducationNode.Instance.mainData.speedupDelay;
        // The cast truncates the delay, so 59.9 seconds is formatted as 59.
        _mainNode.mainNode.timeLabel.text = DateTimeFormatter.ClockMinute.GetFormatString((int)(time));

        if (!_playAni)
        {
            _mainNode.mainNode.actionBar.value = EducationUI.EducationNode.Instance.mainData.speedDelayValue;
        }
    }

    private void reloadCostGemView()
    {
        // The count is written first and then replaced with "Free" while the free use remains.
        _gemCostBtn.text = _costKeyCount.Count.ToString();
        if (_freeGem)
        {
            _gemCostBtn.text = Common.LocalizedStringForKey("Free");
        }
    }

    private void GemCostEvent()
    {
        EducationData data = EducationUI.EducationNode.Instance.mainData;
        if (!_freeGem)
        {
            // When gems are short, the shop opens and nothing is spent or granted.
            if (!data.checkGemEnough(_costKeyCount.Count))
            {
                EducationUI.EducationNode.Instance.shopProductEvent();
                return;
            }
            data.costGem(_costKeyCount.Count);
        }
        else
        {
            // The free use is consumed, so later taps cost gems.
            _freeGem = false;
        }

        data.addSpeedup();
        reloadCostGemView();
        PlayAddSpeedDelayValueAni();
        SingletonData<PopupManager>.Instance.AddPopupOption(PopupNodeOption.InterstitialProp);
        GuideDataHandler.PostNotification("PropWindowTapGemNotification", null, null);
    }

    private void adBtnEvent()
    {
        SingletonData<RewardAdsManager>.Instance.ShowVideoAd();

        GameSDK.ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "ad_speed_multiple_click", educationData.currentMaxId);
    }

    /// <summary>
    /// The message is ignored; the button is always made touchable and reset to tab 0.
    /// </summary>
    private void reloadAdBtnStatus(NotificationMessage msg = null)
    {
        _adButton.touchable = true;
        _adButton.status.selectedIndex = 0;
    }

    private void playAdResult(NotificationMessage msg)
    {
        // UserInfo is read as a bool that defaults to false. Even when the ad was not shown, the
        // button is reset and the bar tween still runs.
        bool isShow = ObjectConvert.toBool(msg.UserInfo, false);
        if (isShow)
        {
            EducationUI.EducationNode.Instance.mainData.addSpeedup();
            SingletonData<PopupManager>.Instance.AddPopupOption(PopupNodeOption.InterstitialProp);
            RewardAdsManager.TrackingAds(EducationUI.EducationNode.Instance.mainData.currentEventData.id, "speed_up_waitress");
        }

        reloadAdBtnStatus();
        PlayAddSpeedDelayValueAni();
    }

    private void PlayAddSpeedDelayValueAni()
    {
        // Calls made while a tween is running are ignored; _playAni clears when the tween
        // completes.
        if (_playAni)
        {
            return;
        }
        _playAni = true;
        float time = 0.3f;
        // The bar target is capped at 100, so a speedDelayValue of 130 tweens to 100.
        double value = Math.Min(EducationUI.EducationNode.Instance.mainData.speedDelayValue, 100);
        _mainNode.mainNode.actionBar.TweenValue(value, time).OnComplete(tweener =>
        {
            _playAni = false;
        });
    }
}
