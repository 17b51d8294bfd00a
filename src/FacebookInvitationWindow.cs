using UnityEngine;
using System;
using DG.Tweening;
using FairyGUI;
using FacebookUI;
using EducationUI;
using GameLib.NotificationCenter;
using GameLib;

/// <summary>
/// Pop-up listing friend chefs and the count of friends playing; its one button either shares an
/// invite or starts a social login, depending on the current bind state.
/// </summary>
public class FacebookInvitationWindow : PopupWindow<FacebookUI.FacebookInvitationMainNode>
{
    /// <summary>
    /// Passing the button that opened the window makes it grow out of and shrink back into that
    /// button; passing null uses the normal pop-up animation.
    /// </summary>
    public FacebookInvitationWindow(GObject targetNode = null)
    {
        _uiSource = new BaseUISource(true, "FacebookUI");
        AddUISource(_uiSource);
        PackageName = "FacebookUI";
        ResourceName = "FacebookInvitationMainNode";
        _targetNode = targetNode;
        if (_targetNode != null)
        {
            windowAniType = WindowAniType.Small;
        }
        else
        {
            windowAniType = WindowAniType.Normal;
        }
    }
    
    #region 开关动画
    protected override void SmallShowAnimation(TweenCallback callback)
    {
        // If the opener is gone or detached there is no position to start from, so the default
        // animation is used instead.
        if (_targetNode == null || _targetNode.isDisposed || _targetNode.parent == null || _targetNode.parent.isDisposed)
        {
            base.SmallShowAnimation(callback);
            return;
        }
        // The dimmed background starts fully clear and fades in later, after a 0.1667 s delay.
        GRoot.inst.modalLayer.alpha = 0f;

        // The opener is hidden while the icon flies out, so only one copy of the icon shows at a
        // time.
        _targetNode.visible = false;
        GObject obj = _targetNode;
        // Converts the opener's position into this window's local space, so the icon can start
        // exactly on top of it.
        Vector2 localPos = obj.parent.TransformPoint(obj.xy, _mainNode);
        // When the pivot is not the anchor, xy is the top-left corner. Adding size times pivotX
        // moves the point to the pivot; with pivotX = 0.5 on a 100×80 button that adds (50, 40).
        if (!obj.pivotAsAnchor)
            localPos += obj.size * obj.pivotX;

        Vector2 toPos = _mainNode.iconNode.xy;
        _mainNode.iconNode.xy = localPos;

        // Redraws the batch on every tween step, so the moving icon is not drawn at a stale
        // position.
        _mainNode.iconNode.TweenMove(toPos, 0.23333333f).SetEase(EaseType.SineInOut).OnUpdate((tweener) => {
            InvalidateBatchingState();
        });

        GRoot.inst.modalLayer.TweenFade(BackgroundAlpha, 0.13333334f).SetDelay(0.16666667f).SetEase(EaseType.SineInOut);

        // The base window's callback runs only when the show transition ends, not when the icon
        // tween ends.
        _mainNode.showInAni.Play(() => {
            callback();
        });
    }
    protected override void SmallDoHideAnimation()
    {
        // This fallback matches the show animation, so a window that opened without an opener also
        // closes the default way.
        if (_targetNode == null || _targetNode.isDisposed || _targetNode.parent == null || _targetNode.parent.isDisposed)
        {
            base.SmallDoHideAnimation();
            return;
        }
        GRoot.inst.modalLayer.alpha = 0f;

        // Input and content are turned off first, so nothing can be tapped while the icon shrinks
        // back.
        _mainNode.touchable = false;
        _mainNode.mainNode.visible = false;
        _mainNode.closeButton.visible = false;
        GObject obj = _targetNode;
        // The icon scales down to the opener's width; an opener 50 wide and an icon 100 wide give
        // a scale of 0.5.
        var shakeScale = obj.actualWidth / _iconNode.actualWidth;
        Vector2 localPos = obj.parent.TransformPoint(obj.xy, _mainNode);
        if (!obj.pivotAsAnchor)
            localPos += obj.size * obj.pivotX;
        
        _mainNode.iconNode.TweenScale(new Vector2(shakeScale, shakeScale), 0.23333333f).SetEase(EaseType.SineInOut);
        // The window is disposed and the opener shown again only once the move finishes. The scale
        // tween has the same length, so both end together.
        _mainNode.iconNode.TweenMove(localPos, 0.23333333f).SetEase(EaseType.SineInOut).OnComplete((tweener) => {
            _targetNode.visible = true;
            CloseAndDispose();
        });
    }
    #endregion

    #region 内部数据初始化
    public override void Dispose()
    {
        // Every handler added in OnInit is removed here; otherwise the handlers would call into a
        // window that has already been disposed.
        DataHandler<FacebookAdditionDataHandler>.Instance.ChangeInviteCountEvent -= myFriendsUpdateStatus;
        DataHandler<UserBaseDataHandler>.Instance.SocialLoginFailEvent -= myFriendsUpdateStatus;
        DataHandler<UserBaseDataHandler>.Instance.SocialLoginEndEvent -= myFriendsUpdateStatus;
        _uiSource.RemovePackage();
        base.Dispose();
    }
    
    protected override void OnInit()
    {
        base.OnInit();

        _btn = _mainNode.mainNode.btn as ButtonUI.FacebookLoginButton;
        _btn.onClick.Add(facebookBtnEvent);
        _iconNode = _mainNode.iconNode;

        // Status page 1 means a social account is bound, page 0 means not bound.
        var checkStatus = DataHandler<UserBaseDataHandler>.Instance.CheckFacebookBindSocial();
        _mainNode.mainNode.status.selectedIndex = checkStatus ? 1 : 0;
        _mainNode.mainNode.tipsLabel2.text = String.Format(Common.LocalizedStringForKey("(You currently have [color=#FA7B5D]{0}[/color] friends playing)"), DataHandler<FacebookAdditionDataHandler>.Instance.InviteCount);
        _mainNode.mainNode.list.itemRenderer = (index, obj) => {
            var node = obj as FacebookInvitationCellNode;
            node.reloadChef(educationData.friendChefDataList[index], index);
        };
        _mainNode.mainNode.list.numItems = educationData.friendChefDataList.Length;
        DataHandler<FacebookAdditionDataHandler>.Instance.ChangeInviteCountEvent += myFriendsUpdateStatus;
        DataHandler<UserBaseDataHandler>.Instance.SocialLoginFailEvent += myFriendsUpdateStatus;
        DataHandler<UserBaseDataHandler>.Instance.SocialLoginEndEvent += myFriendsUpdateStatus;
        // The friend list is fetched only while the friend chef is still locked; the refresh
        // arrives later through the events above.
        var isUnlock = educationData.checkFriendChefIsUnlock();
        if (isUnlock == false)
        {
            DataHandler<FacebookManager>.Instance.FBGraphGetFriends();
        }
    }
    #endregion

    #region 事件
    private void facebookBtnEvent()
    {       
        var checkStatus = DataHandler<UserBaseDataHandler>.Instance.CheckFacebookBindSocial();
        // Sharing needs both a bound account and a live login; otherwise the button starts a login
        // instead.
        if (checkStatus && FacebookManager.IsLoggedIn)
        {
            shareEvent();
        }
        else
        {
            facebookLoginEvent();
        }
    }

    void facebookLoginEvent()
    {
        DataHandler<FacebookManager>.Instance.Login(false);
    }

    void shareEvent()
    {
        var message = Common.LocalizedStringForKey("Invite Friend message");
        var caption = Common.LocalizedStringForKey("Invite Friend");
        ShareUtil.ShareText(caption, message, CommonConfig.GetAppUrl());
        GameSDK.ChannelManager.Instance.TrackingShare(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "main_scene_invite_friend");
    }

    /// <summary>
    /// One handler serves invite-count changes and both the success and failure of a social login,
    /// so it rebuilds everything from current data.
    /// </summary>
    void myFriendsUpdateStatus()
    {
        educationData.updateFriendChef();
        _mainNode.mainNode.list.numItems = educationData.friendChefDataList.Length;
        _mainNode.mainNode.tipsLabel2.text = String.Format(Common.LocalizedStringForKey("(You currently have [color=#FA7B5D]{0}[/color] friends playing)"), DataHandler<FacebookAdditionDataHandler>.Instance.InviteCount);
        var checkStatus = DataHandler<UserBaseDataHandler>.Instance.CheckFacebookBindSocial();
        _mainNode.mainNode.status.selectedIndex = checkStatus ? 1 : 0;
    }
    #endregion

    private BaseUISource _uiSource;
    private GObject _targetNode;
    private FacebookUI.FacebookIconNode _iconNode;
    private ButtonUI.FacebookLoginButton _btn;
}
