/*
 * Notification names for popup and guide events, each a string constant whose value equals its
 * field name, so senders and listeners share one spelling by using the field. Popups report shown,
 * about to hide and fully hidden. Guide events cover mask taps, the home-return check, touch-block
 * buttons and per-step checks.
 */
using UnityEngine;

public class GuideNotification
{
    // 当前的弹窗已经加载完成的事件。
    public const string PopupWindowOnShowNotification = "PopupWindowOnShowNotification";
    
    // 当前的弹窗已经隐藏的事件。（如果自身动画需要播放，那么动画必须播放完成。）
    public const string PopupWindowOnHideNotification = "PopupWindowOnHideNotification";

    // 当前的弹窗已经隐藏的事件。（如果自身动画需要播放，那么动画立刻播放。）
    public const string PopupWindowWillHideNotification = "PopupWindowWillHideNotification";
    
    // 引导层点赞蒙层被点击。
    public const string TouchGuideLayerMaskNotification = "TouchGuideLayerMaskNotification";
    
    // 检测首页第一步是否完成。
    public const string BackHomeGuideCheckNotification = "BackHomeGuideCheckNotification";
    
    // 一些UI事件抛出的蒙层事件。包括GuideLayer的IntroduceMaskObj
    public const string GuideStepInTouchBlockButtonNotification = "GuideStepInTouchBlockButtonNotification";
    
    public const string Guide2CheckNotification = "Guide2CheckNotification";

    public const string Guide5CheckNotification = "Guide5CheckNotification";
    
    // 第8关引导检测
    public const string Guide8CheckNotification = "Guide8CheckNotification";
    // 第9关引导检测
    public const string Guide9CheckNotification = "Guide9CheckNotification";
}
