using UnityEngine;
using System;
using DG.Tweening;
using FairyGUI;
using FacebookUI;
using EducationUI;
using GameLib.NotificationCenter;
using GameLib;

/// <summary>
/// Main social pop-up: bind or login button, invite and like buttons, the friend bonus and the
/// user's avatar.
/// </summary>
public class FacebookWindow : PopupWindow<FacebookUI.FacebookMainNode> {
    public FacebookWindow(GObject targetNode = null)
    {
        _uiSource = new BaseUISource(true, "FacebookUI");
        AddUISource(_uiSource);
        PackageName = "FacebookUI";
        ResourceName = "FacebookMainNode";
        _targetNode = targetNode;
        if (_targetNode != null)
        {
            windowAniType = WindowAniType.Small;
        }
        else
        {
            windowAniType = WindowAniType.Normal;
        }
        // Stops the gem UI from reloading while this window is open. CloseBtnEvent clears the
        // flag, so closing by any other route leaves it set.
        EducationNode.Instance.StopReloadResourceGemUI = true;
    }
    
    #region 开关动画
    protected override void SmallShowAnimation(TweenCallback callback)
    {
        if (_targetNode == null || _targetNode.isDisposed || _targetNode.parent == null || _targetNode.parent.isDisposed)
        {
            base.SmallShowAnimation(callback);
            return;
        }
        GRoot.inst.modalLayer.alpha = 0f;

        _targetNode.visible = false;
        GObject obj = _targetNode;
        Vector2 localPos = obj.parent.TransformPoint(obj.xy, _mainNode);
        if (!obj.pivotAsAnchor)
            localPos += obj.size * obj.pivotX;

        Vector2 toPos = _mainNode.iconNode.xy;
        _mainNode.iconNode.xy = localPos;

        _mainNode.iconNode.TweenMove(toPos, 0.23333333f).SetEase(EaseType.SineInOut).OnUpdate((tweener) => {
            InvalidateBatchingState();
        });

        GRoot.inst.modalLayer.TweenFade(BackgroundAlpha, 0.13333334f).SetDelay(0.16666667f).SetEase(EaseType.SineInOut);

        // Turned on only in this window so the show transition redraws its batch every frame.
        _mainNode.showInAni.invalidateBatchingEveryFrame = true;
        _mainNode.showInAni.Play(() => {
            callback();
        });
    }
    protected override void SmallDoHideAnimation()
    {
        if (_targetNode == null || _targetNode.isDisposed || _targetNode.parent == null || _targetNode.parent.isDisposed)
        {
            base.SmallDoHideAnimation();
            return;
        }
        GRoot.inst.modalLayer.alpha = 0f;

        _mainNode.touchable = false;
        _mainNode.mainNode.visible = false;
        _mainNode.closeButton.visible = false;
        GObject obj = _targetNode;
        // Scale that shrinks the icon to the opener's width; an opener 50 wide and an icon 100
        // wide give 0.5.
        var shakeScale = obj.actualWidth / _iconNode.actualWidth;
        Vector2 localPos = obj.parent.TransformPoint(obj.xy, _mainNode);
        if (!obj.pivotAsAnchor)
            localPos += obj.size * obj.pivotX;
        
        _mainNode.iconNode.TweenScale(new Vector2(shakeScale, shakeScale), 0.23333333f).SetEase(EaseType.SineInOut);
        _mainNode.iconNode.TweenMove(localPos, 0.23333333f).SetEase(EaseType.SineInOut).OnComplete((tweener) => {
            _targetNode.visible = true;
            CloseAndDispose();
        });
    }
    #endregion
    
    #region 内部数据初始化
    public override void Dispose()
    {
        DataHandler<UserBaseDataHandler>.Instance.SocialLoginFailEvent -= ResetButtonStatus;
        DataHandler<UserBaseDataHandler>.Instance.SocialLoginEndEvent -= LoginEndEvent;
        DataHandler<FacebookAdditionDataHandler>.Instance.ChangeAdditionEvent -= MyFriendsUpdateStatus;
        // Must pair with the Register call in OnInit; it is keyed by this instance.
        NotificationCenter.Default.RemoveRegister(UserAvatarNotification.UpdateAvatarCompleteNotification, this);
        _uiSource.RemovePackage();
        base.Dispose();
    }

    /// <summary>
    /// Drops the pending texture callback so an old load cannot write into the icon later.
    /// </summary>
    private void ClearUserAvatarData()
    {
        if (_userAvatarData != null)
        {
            ConfigHandler<UserAvatarDataHander>.Instance.RemoveAvatarTextureCallBack(_userAvatarData);
            _userAvatarData = null;
        }
    }
    
    protected override void OnInit()
    {
        base.OnInit();
        _likeBtn = _mainNode.mainNode.inviteButtonNode.likeBtn as ButtonUI.LikeButton;
        _invitingBtn = _mainNode.mainNode.inviteButtonNode.updateBtn as ButtonUI.InvitingButton;
        _mainNode.mainNode.loginBtn.onClick.Add(FacebookBtnEvent);
        _mainNode.mainNode.inviteButtonNode.updateBtn.onClick.Add(ShareEvent);
        _mainNode.mainNode.inviteButtonNode.likeBtn.onClick.Add(LikeEvent);
        var btn = _mainNode.mainNode.loginBtn as ButtonUI.FacebookLoginButton;
        // Every socialStatus controller is set to the same page so that each element shows the
        // platform of the current login.
        btn.socialStatus.selectedPage = DataHandler<UserBaseDataHandler>.Instance.SocialType;
        _mainNode.mainNode.inviteButtonNode.socialStatus.selectedPage = DataHandler<UserBaseDataHandler>.Instance.SocialType;
        _mainNode.mainNode.tipsNode.socialStatus.selectedPage = DataHandler<UserBaseDataHandler>.Instance.SocialType;
        _mainNode.mainNode.inviteButtonNode.socialStatus.selectedPage = DataHandler<UserBaseDataHandler>.Instance.SocialType;
        var updateBtn = _mainNode.mainNode.inviteButtonNode.updateBtn as ButtonUI.InvitingButton;
        updateBtn.socialStatus.selectedPage = DataHandler<UserBaseDataHandler>.Instance.SocialType;
        _buttonNode = _mainNode.iconNode as ButtonUI.GastronomeButton;
        _iconNode = _buttonNode.iconNode;
        var checkStatus = DataHandler<UserBaseDataHandler>.Instance.CheckBindSocial();
        // Once an account is bound, the platform badge is hidden (None) and the icon shows the
        // user's picture.
        _buttonNode.socialStatus.selectedPage = (checkStatus ? ControllerDefine.None : DataHandler<UserBaseDataHandler>.Instance.SocialType);
        _iconNode.iconStatus.selectedPage = (checkStatus ? "user" : "normal");
        // Additions are fractions shown as whole percentages. 0.15 becomes "+15%"; the cast
        // truncates, so 0.159 also shows 15.
        _buttonNode.titleLabel.text = String.Format("+{0}%", (int)(DataHandler<FacebookAdditionDataHandler>.Instance.BindingAddition * 100));
        if (DataHandler<FacebookAdditionDataHandler>.Instance.GetFacebookLikeRwardStatus)
        {
            _likeBtn.gemGroup.visible = false;
        }
        else
        {
            _likeBtn.gemGroup.visible = true;
            // The gem count shown is the number of entries in LikeObjectKeyCount, the same amount
            // LikeEvent pays out.
            _likeBtn.gemCountLabel.text = String.Format("+ {0}", DataHandler<FacebookAdditionDataHandler>.Instance.LikeObjectKeyCount.Count);
        }
        _invitingBtn.titleLabel1.text = String.Format(Common.LocalizedStringForKey("Per person +{0}%"), (int)(DataHandler<FacebookAdditionDataHandler>.Instance.InviteAddition * 100));
        // The display is filled once here before the handlers are subscribed, so the first frame
        // does not depend on any event firing.
        ResetButtonStatus();
        MyFriendsUpdateStatus();
        ReloadAvatarData();
        DataHandler<UserBaseDataHandler>.Instance.SocialLoginFailEvent += ResetButtonStatus;
        DataHandler<UserBaseDataHandler>.Instance.SocialLoginEndEvent += LoginEndEvent;
        DataHandler<FacebookAdditionDataHandler>.Instance.ChangeAdditionEvent += MyFriendsUpdateStatus;
        NotificationCenter.Default.Register(UserAvatarNotification.UpdateAvatarCompleteNotification, this, (a) => {
            ReloadAvatarData();
        });
    }
    #endregion

    #region 事件
    void LoginEndEvent() {
        ResetButtonStatus();
        ReloadAvatarData();
    }

    void ResetButtonStatus()
    {
        var checkStatus = DataHandler<UserBaseDataHandler>.Instance.CheckBindSocial();
        _mainNode.mainNode.loginStatus.selectedIndex = checkStatus ? 1 : 0;
        // Turns input back on after the login attempt that FacebookBtnEvent locked it for; this
        // runs on both login end and login failure.
        touchable = true;
        if (checkStatus)
        {
            _mainNode.mainNode.titleLabel.text = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userName;            
        }
        else
        {
            _mainNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("Friends");
        }
    }
    
    /// <summary>
    /// The parameter only fits the ChangeAdditionEvent signature. The value always comes from the
    /// data handler.
    /// </summary>
    void MyFriendsUpdateStatus(float addition = 0)
    {
        var checkStatus = DataHandler<UserBaseDataHandler>.Instance.CheckBindSocial();
        if (checkStatus)
        {
            _mainNode.mainNode.tipsNode.tipsLabel.text = String.Format(Common.LocalizedStringForKey("Currently have: [color=#ff0000]{0} friends[/color] playing"), DataHandler<FacebookAdditionDataHandler>.Instance.InviteCount);
            var fbAddition = DataHandler<FacebookAdditionDataHandler>.Instance.Addition;
            _mainNode.mainNode.coutLabel.text = String.Format("+{0}%", (int)(fbAddition * 100));
        }
        else
        {
            // When not bound, the label shows the bonus the player would get for binding, not the
            // current bonus.
            _mainNode.mainNode.coutLabel.text = String.Format("+{0}%", (int)(DataHandler<FacebookAdditionDataHandler>.Instance.BindingAddition * 100));
        }
    }

    void FacebookBtnEvent()
    {
        // The window is locked only when a login really starts, so a refused login leaves the
        // window usable.
        if (GameSDK.ChannelManager.Instance.Login(GSLoginType.UserInitativeLogin))
        {
            touchable = false;
        }
    }

    void ShareEvent()
    {
        var message = Common.LocalizedStringForKey("Invite Friend message");
        var caption = Common.LocalizedStringForKey("Invite Friend");
        ShareUtil.ShareText(caption, message, CommonConfig.GetAppUrl());
        GameSDK.ChannelManager.Instance.TrackingShare(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "main_scene_invite_friend");
    }

    void LikeEvent()
    {
        Application.OpenURL(CommonConfig.GameFacebookWebUrl);
        // Opening the page always happens, but gems are granted only once. The status is set
        // before adding gems, so a second tap cannot pay again.
        if (DataHandler<FacebookAdditionDataHandler>.Instance.GetFacebookLikeRwardStatus == false)
        {
            DataHandler<FacebookAdditionDataHandler>.Instance.UpdateLikeRewardStatus(true);
            EducationNode.Instance.mainData.addGem(DataHandler<FacebookAdditionDataHandler>.Instance.LikeObjectKeyCount.Count);
            _likeBtn.gemGroup.visible = false;
            // The gem animation is put off until the window closes.
            _getGem = true;
        }
    }

    private void ReloadAvatarData()
    {
        // Clears any earlier request first, so that only one avatar load is ever pending.
        ClearUserAvatarData();
        var bindPlatform = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.LoginedBindPlatform;
        if (bindPlatform == false)
        {
            return;
        }
        _userAvatarData = ConfigHandler<UserAvatarDataHander>.Instance.LoadUserAvatarTexture(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId);
        _userAvatarData.DoLoadAvatarTexture((results) =>
        {
            var userId = DictionaryConvert.stringValue(results, "userId", null);
            // Skips results for any other user, in case the account changed while the load was
            // running.
            if (userId == DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId)
            {
                var t2d = DictionaryConvert.objectValue(results, "texture", null) as Texture2D;
                if (t2d != null)
                {
                    Rect region = new Rect(0, 0, t2d.width, t2d.height);
                    // The callback can arrive after the window has been torn down, so the icon is
                    // checked first.
                    if (_iconNode != null)
                    {
                        _iconNode.iconNode.texture = new NTexture(t2d, region);
                    }
                }
            }
        });
    }
    
    #region 退出事件
    public override void CloseBtnEvent()
    {
        // Lets the gem UI reload again and, if gems were earned, plays their animation before the
        // base close runs.
        EducationNode.Instance.StopReloadResourceGemUI = false;
        if (_getGem)
        {
            EducationNode.Instance.runGemAnimation();
            TapticEngine.TriggerError();
        }
        base.CloseBtnEvent();
    }
    #endregion
    #endregion

    private BaseUISource _uiSource;
    private UserAvatarData _userAvatarData;
    private ButtonUI.IconMaskNode _iconNode;
    private ButtonUI.GastronomeButton _buttonNode;
    private ButtonUI.LikeButton _likeBtn;
    private ButtonUI.InvitingButton _invitingBtn;

    private bool _getGem;

    private GObject _targetNode;
}
