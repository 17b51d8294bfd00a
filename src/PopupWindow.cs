/*
 * Serves as the generic base for modal FairyGUI popups: it builds the content pane from
 * PackageName and ResourceName and exposes it typed as T. OnInit sizes the pane to the screen,
 * trimming the iPhone X insets, and hooks removal from stage. DoShowAnimation and DoHideAnimation
 * choose a DOTween sequence by windowAniType, and every hide sequence ends in CloseAndDispose.
 * OnShown wires the close buttons and lifts ProhibitAppQuit. Closing runs CloseBtnEvent, then
 * ClosePopupWindow, then Hide or HideAllWindow. Leaving the stage runs a one-shot callback, posts
 * hide notifications and, when CheckPopup is set, calls PopupManager's popup-option checks.
 * Subclasses must set PackageName and ResourceName before OnInit.
 */
using System.Linq;
using FairyGUI;
using UnityEngine;
using DG.Tweening;


public class PopupWindow<T> : Window, IPopupWindow where T : GComponent
{
    /// <summary>
    /// This is a one-shot event: CheckDoRemovedFromStageEvent invokes it and then sets it to null.
    /// </summary>
    public event OnRemovedFromStageEvent _removedFromStageEvent;

    protected WindowAniType windowAniType = WindowAniType.Normal;

    protected T _mainNode;

    public T mainNode
    {
        get { return _mainNode; }
    }

    /// <summary>
    /// Refers to the same object as mainNode, typed as GComponent.
    /// </summary>
    public GComponent MainNode
    {
        get { return _mainNode; }
    }

    float _backgroundAlpha = 0.3f;
    /// <summary>
    /// The show animations set this: Normal, Small and Full store their sequence length, and Middle
    /// stores a fixed 0.5.
    /// </summary>
    public float DoShowAnimationTime = 0;

    public bool HasBackgroundAlphaChannel { get; set; }
    public string PackageName { get; set; }
    public string ResourceName { get; set; }

    public float BackgroundAlpha
    {
        get { return _backgroundAlpha; }
        set { _backgroundAlpha = value; }
    }

    public bool CanAppQuit { get; set; }

    public bool ProhibitAppQuit { get; set; }

    public bool OnShowWindow { get; set; }

    /// <summary>
    /// OnRemovedFromStageEvent reads this flag, and ClosePopupWindow overwrites it with its
    /// checkPopup argument.
    /// </summary>
    public bool CheckPopup = true;

    public bool NeedCheckIPhoneX = true;

    protected string PopupWindowSFX;

    public void CheckDoRemovedFromStageEvent()
    {
        if (_removedFromStageEvent != null)
        {
            _removedFromStageEvent();
            _removedFromStageEvent = null;
        }
    }

    public virtual void CloseWindowDoEvent(OnRemovedFromStageEvent removedFromStageEvent = null)
    {
        addRemovedFromStageEvent(removedFromStageEvent);
        CloseBtnEvent();
    }

    public virtual void addRemovedFromStageEvent(OnRemovedFromStageEvent removedFromStageEvent = null)
    {
        // Assignment replaces any callback set earlier, and passing null clears it.
        _removedFromStageEvent = removedFromStageEvent;
    }

    /// <summary>
    /// Returns false from OnInit until OnShown clears ProhibitAppQuit; after that it returns
    /// CanAppQuit, which OnInit sets to true.
    /// </summary>
    public bool CanQuit()
    {
        if (ProhibitAppQuit == true)
        {
            return false;
        }
        return CanAppQuit;
    }

    public bool ClosePopupTriggerGuide = true;
    public bool OnShowPopupTriggerGuide = true;
    /// <summary>
    /// Both field initializers read the EducationNode singleton when the window is constructed;
    /// educationData is null if no instance exists then.
    /// </summary>
    public EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;
    public EducationData educationData = EducationUI.EducationNode.Instance == null ? null : EducationUI.EducationNode.Instance.mainData;
    public bool HadPopupAni=true;

    public override void Dispose()
    {
        educationNode = null;
        educationData = null;
        base.Dispose();
    }

    public virtual void OnRemovedFromStageEvent()
    {
        CheckDoRemovedFromStageEvent();
        // The one-shot callback runs before this notification is posted.
        GameLib.NotificationCenter.NotificationCenter.Default.Post("PopupWindowWillHideNotification", null, this.ResourceName);

        if (CheckPopup == true)
        {
            SingletonData<PopupManager>.Instance.TriggerAniOption();

            SingletonData<PopupManager>.Instance.CheckPopupOption(false);
            SingletonData<PopupManager>.Instance.TriggerPopupOption(true);
        }
        if (ClosePopupTriggerGuide == true)
        {
            GameLib.NotificationCenter.NotificationCenter.Default.Post("PopupWindowOnHideNotification", null, this.ResourceName);
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        GRoot.inst.modalLayer.alpha = this.BackgroundAlpha;

        this.CanAppQuit = true;
        // Blocks app quit while the show animation runs; OnShown lifts the block.
        this.ProhibitAppQuit = true;
        this.modal = true;
        this.onRemovedFromStage.Add(OnRemovedFromStageEvent);

        HasBackgroundAlphaChannel = true;
        // PackageName and ResourceName must already be set here, so subclasses assign them in
        // their constructors.
        this.contentPane = UIPackage.CreateObject(PackageName, ResourceName).asCom;
        this.OnShowWindow = false;

        if (Global.Instance.isIPhoneX && NeedCheckIPhoneX)
        {
            // Example: with a root height of 1000, a top inset of 80 and a bottom inset of 60, the
            // pane is 860 high and placed at y 80.
            this.contentPane.SetSize(Global.Instance.GRootWH.x, Global.Instance.GRootWH.y - ScreenParams.IphoneXTopHeight - ScreenParams.IphoneXBottomHeight);
            this.xy = new Vector2(0, ScreenParams.IphoneXTopHeight);
        }
        else
        {
            this.contentPane.size = Global.Instance.GRootWH;
        }

        // If the pane is not of type T, the as-cast leaves _mainNode null.
        _mainNode = this.contentPane as T;

    }

    protected override void DoShowAnimation()
    {
        // With HadPopupAni false, OnShown runs at once with no tween and DoShowAnimationTime is
        // not set.
        if (HadPopupAni == true)
        {
            ShowAnimation(OnShown);
        }
        else
        {
            OnShown();
        }
    }

    protected virtual void ShowAnimation(TweenCallback callback)
    {
        GameSoundManager.playSFX(this.PopupWindowSFX, 1);
        // Any value other than Normal, Small or Middle uses the Full animation.
        if (windowAniType == WindowAniType.Normal)
        {
            NormalShowAnimation(callback);
        }
        else if (windowAniType == WindowAniType.Small)
        {
            SmallShowAnimation(callback);
        }
        else if (windowAniType == WindowAniType.Middle)
        {
            MiddleShowAnimation(callback);
        }
        else
        {
            FullShowAnimation(callback);
        }
    }

    protected virtual void NormalShowAnimation(TweenCallback callback)
    {
        this.SetPivot(0.5f, 0.5f);
        this.SetScale(0.6f, 0.6f);
        this.alpha = 0;
        // Scales from 0.6 to 1.05 while fading in over 0.1667 s, then settles to 1 over 0.125 s,
        // about 0.29 s in total. OnUpdate invalidates batching on each frame so the tweened scale
        // and alpha are redrawn.
        Sequence sequence = this.CreateSequence(true)
        .Append(this.DoTweenScale(new Vector2(1.05f, 1.05f), 0.16666667f))
        .Join(this.DoTweenFade(1, 0.16666667f))
        .Append(this.DoTweenScale(new Vector2(1, 1), 0.125f))
        .OnComplete(callback)
        .OnUpdate(() => {
            this.InvalidateBatchingState ();
        });
        DoShowAnimationTime = sequence.Duration(true);
    }

    protected virtual void SmallShowAnimation(TweenCallback callback)
    {
        this.SetPivot(0.5f, 0.5f);
        this.SetScale(0.6f, 0.6f);
        this.alpha = 0;
        Sequence sequence = this.CreateSequence(true)
        .Append(this.DoTweenScale(new Vector2(1.05f, 1.05f), 0.16666667f))
        .Join(this.DoTweenFade(1, 0.16666667f))
        .Append(this.DoTweenScale(new Vector2(1, 1), 0.125f))
        .OnComplete(callback)
        .OnUpdate(() => {
            this.InvalidateBatchingState ();
        });
        DoShowAnimationTime = sequence.Duration(true);
    }

    protected virtual void MiddleShowAnimation(TweenCallback callback)
    {
        this.SetPivot(0.5f, 0.5f);
        this.SetScale(0.35f, 0.35f);
        var initY = this.y;
        // The window starts 800 units below and at scale 0.35. After a 0.1667 s delay, free tweens
        // fade it in, grow it to 1.03 and lift it to 140 above its start, while the modal layer
        // fades to BackgroundAlpha. The sequence waits 0.2333 s, calls the hook, waits 0.1 s, then
        // settles back to scale 1 at initY over 0.1667 s, which adds up to the 0.5 s stored below.
        this.y += 800;
        this.alpha = 0;
        GRoot.inst.modalLayer.alpha = 0;
        GRoot.inst.modalLayer.TweenFade(BackgroundAlpha, 0.16666667f).SetDelay(0.16666667f);
        this.TweenFade(1, 0.16666667f).SetDelay(0.16666667f);
        this.TweenScale(new Vector2(1.03f, 1.03f), 0.16666667f).SetDelay(0.16666667f);
        this.TweenMoveY(initY - 140, 0.16666667f).SetDelay(0.16666667f);
        Sequence sequence = this.CreateSequence(true)
            .AppendInterval(0.23333333f)
            .AppendCallback(MiddleShowAnimationHook)
            .AppendInterval(0.1f)
            .Append(this.DoTweenScale(new Vector2(1,1), 0.16666667f))
            .Join(this.DoTweenMoveY(initY, 0.16666667f))
            .OnComplete(callback)
            .OnUpdate(() => {
                this.InvalidateBatchingState ();
            });
        DoShowAnimationTime = 0.5f;
    }

    /// <summary>
    /// Empty by default; subclasses can override it to act 0.2333 s into the Middle show animation.
    /// </summary>
    protected virtual void MiddleShowAnimationHook()
    {
    }

    protected virtual void FullShowAnimation(TweenCallback callback)
    {
        this.SetPivot(0.5f, 0.5f);
        this.SetScale(0.6f, 0.6f);
        this.alpha = 0;
        Sequence sequence = this.CreateSequence(true)
        .Append(this.DoTweenScale(new Vector2(1.05f, 1.05f), 0.16666667f))
        .Join(this.DoTweenFade(1, 0.16666667f))
        .Append(this.DoTweenScale(new Vector2(1, 1), 0.125f))
        .OnComplete(callback)
        .OnUpdate(() => {
            this.InvalidateBatchingState ();
        });
        DoShowAnimationTime = sequence.Duration(true);
    }

    protected override void DoHideAnimation()
    {
        // Uses the same fallback as ShowAnimation: unlisted types get the Full variant.
        if (windowAniType == WindowAniType.Normal)
        {
            NormalDoHideAnimation();
        }
        else if (windowAniType == WindowAniType.Small)
        {
            SmallDoHideAnimation();
        }
        else if (windowAniType == WindowAniType.Middle)
        {
            MiddleDoHideAnimation();
        }
        else
        {
            FullDoHideAnimation();
        }
    }

    protected virtual void NormalDoHideAnimation()
    {
        // Shrinks to 0.6 and fades out over 0.125 s, then disposes the window, so hiding through
        // this path always destroys it.
        Sequence sequence = this.CreateSequence(true)
        .Append(this.DoTweenScale(new Vector2(0.6f, 0.6f), 0.125f))
        .Join(this.DoTweenFade(0, 0.125f))
        .AppendCallback(CloseAndDispose)
        .OnUpdate(() => {
            this.InvalidateBatchingState ();
        });
    }

    protected virtual void SmallDoHideAnimation()
    {
        Sequence sequence = this.CreateSequence(true)
        .Append(this.DoTweenScale(new Vector2(0.6f, 0.6f), 0.125f))
        .Join(this.DoTweenFade(0, 0.125f))
        .AppendCallback(CloseAndDispose)
        .OnUpdate(() => {
            this.InvalidateBatchingState ();
        });
    }

    protected virtual void MiddleDoHideAnimation()
    {
        // Over the first 0.1667 s the window grows to 1.05 and rises 140 units. It then fades out,
        // together with the modal layer, while shrinking to 0.35 and dropping 800 below its start,
        // and it is disposed when the sequence completes.
        var initY = this.y;
        this.TweenScale(new Vector2(1.05f, 1.05f), 0.16666667f);
        this.TweenMoveY(initY - 140, 0.16666667f);
        Sequence sequence = this.CreateSequence(true)
            .AppendInterval(0.16666667f)
            .AppendCallback(()=>{
                GRoot.inst.modalLayer.TweenFade(0,0.16666667f);
                this.TweenFade(0, 0.16666667f);
            })
            .Append(this.DoTweenScale(new Vector2(0.35f, 0.35f), 0.16666667f))
            .Join(this.DoTweenMoveY(initY + 800, 0.16666667f))
            .OnComplete(CloseAndDispose)
            .OnUpdate(() => {
                this.InvalidateBatchingState ();
            });
    }

    protected virtual void FullDoHideAnimation()
    {
        Sequence sequence = this.CreateSequence(true)
        .Append(this.DoTweenScale(new Vector2(0.6f, 0.6f), 0.125f))
        .Join(this.DoTweenFade(0, 0.125f))
        .AppendCallback(CloseAndDispose)
        .OnUpdate(() => {
            this.InvalidateBatchingState ();
        });
    }

    protected override void OnShown()
    {
        // The close buttons are found by name, and a pane that lacks either one simply skips it.
        var arr = new string[] { "closeButton", "fullScreenCloseButton" };
        foreach (var x in arr)
        {
            var close = this.contentPane.GetChild(x);
            if (close != null)
            {
                close.onClick.Add(this.CloseBtnEvent);
            }
        }
        SingletonData<PopupManager>.Instance.CheckWindowOcclusionCulling(null);
        this.InvalidateBatchingState ();
        if (OnShowPopupTriggerGuide == true)
        {
            GameLib.NotificationCenter.NotificationCenter.Default.Post("PopupWindowOnShowNotification", null, this.ResourceName);
        }

        this.ProhibitAppQuit = false;
        this.OnShowWindow = true;
    }

    protected override void OnHide()
    {
    }

    public virtual void CloseBtnEvent()
    {
        ClosePopupWindow(CheckPopup);
    }

    protected virtual void ClosePopupWindow(bool checkPopup = true)
    {
        ClosePopupWindow(false, checkPopup);
    }

    protected virtual void ClosePopupWindow(bool cleanStack, bool checkPopup = true)
    {
        // Passes this window to PopupManager's occlusion check before hiding; OnShown makes the
        // same call with null.
        SingletonData<PopupManager>.Instance.CheckWindowOcclusionCulling(this);
        CheckPopup = checkPopup;
        // Before hiding, the modal layer takes the BackgroundAlpha of the window GetSecondWindow
        // returns, if there is one.
        IPopupWindow window = SingletonData<PopupManager>.Instance.GetSecondWindow();
        if (window != null)
        {
            GRoot.inst.modalLayer.alpha = window.BackgroundAlpha;
        }
        // With cleanStack true PopupManager hides every window; otherwise only this one hides,
        // which runs DoHideAnimation.
        if (cleanStack)
        {
            SingletonData<PopupManager>.Instance.HideAllWindow();
        }
        else
        {
            Hide();
        }
    }

    protected virtual void CloseAndDispose()
    {
        // Removes and disposes the window at once with no hide animation; the hide sequences also end here.
        root.HideWindowImmediately(this, true);
    }
}
