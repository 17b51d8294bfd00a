/*
 * Announces that an event is unlocked, showing its icon, its name and a localized unlock line.
 * Given a target node, it uses the same fly-in and fly-back animations as EventAlertWindow, but
 * moves iconNode. On show, the icon starts at the target's position in _mainNode space and tweens
 * to its layout spot. On hide, it scales to the target's width ratio while moving back; then the
 * target is shown again and the window closes.
 */
using UnityEngine;

public class EventUnlockWindow : PopupWindow<CommonUI.EventUnlockMainNode>
{
	public const string WindowResourceName = "EventUnlockMainNode";
	
    EventData _eventData;
    FairyGUI.GObject _targetNode;
    public EventUnlockWindow(EventData eventData, FairyGUI.GObject targetNode = null)
    {
        PackageName = "CommonUI";
        ResourceName = WindowResourceName;
        _eventData = eventData;
        _targetNode = targetNode;
        // A non-null target selects the Small animation type; otherwise the normal one is used.
        if (_targetNode != null)
        {
            windowAniType = WindowAniType.Small;
        }
        else
        {
            windowAniType = WindowAniType.Normal;
        }
    }
	
	public override void Dispose()
	{
		base.Dispose();
	}

    protected override void OnInit()
    {
        base.OnInit();
        var foodId = _eventData.conditionConfig.FoodId;
        _mainNode.iconNode.icon = _eventData.uiData.objectConfig.FullUrl;
        _mainNode.iconNode.text = _eventData.uiData.name;
        _mainNode.mainNode.unlockLabel.text = string.Format(Common.LocalizedStringForKey("{0} unlock", true), 
            _eventData.uiData.name);
    }
    
    protected override void SmallShowAnimation(DG.Tweening.TweenCallback callback)
    {
		// Falls back to the base animation when the target or its parent is disposed or detached.
		if (_targetNode == null || _targetNode.isDisposed || _targetNode.parent == null || _targetNode.parent.isDisposed)
		{
			base.SmallShowAnimation(callback);
			return;
		}
		
		FairyGUI.GRoot.inst.modalLayer.alpha = 0;
        _targetNode.visible = false;
        
		int defaultScaleAniTime = 14;
		
		FairyGUI.GObject tar = _targetNode;
		
        // The position is converted into _mainNode space, plus size * pivotX when the pivot is not
        // the anchor.
        Vector2 endPos = tar.parent.TransformPoint(tar.xy, _mainNode);
        if (!tar.pivotAsAnchor)
        {
            endPos+= tar.size * tar.pivotX;
        }
		
        var startPos = _mainNode.iconNode.xy;
        _mainNode.iconNode.xy = endPos;
		_mainNode.iconNode.TweenMove(startPos, defaultScaleAniTime/60f)
			.SetEase(FairyGUI.EaseType.SineInOut)
			.OnUpdate(tweener => {
				InvalidateBatchingState();
			});
		
		// The fade starts at 10/60 s and lasts 4/60 s, so it ends together with the 14/60 s move.
		FairyGUI.GRoot.inst.modalLayer.TweenFade(BackgroundAlpha, 4/60f).SetDelay(10/60f).SetEase(FairyGUI.EaseType.SineInOut);
        _mainNode.showInAni.Play(() =>
		{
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
		
        FairyGUI.GRoot.inst.modalLayer.alpha = 0;
        _mainNode.touchable = false;
        _mainNode.mainNode.visible = false;
		_mainNode.closeButton.visible = false;

		int defaultScaleAniTime = 14;
        
        var tar = _targetNode;
		// The scale is the target's actual width over the icon's; unlike the alert window, there
		// is no CityNode case here.
		var scale = tar.actualWidth / _mainNode.iconNode.actualWidth;
        Vector2 pos = tar.parent.TransformPoint(tar.xy, _mainNode);
        if (!tar.pivotAsAnchor)
        {
            pos+= tar.size * tar.pivotX;
        }
        _mainNode.iconNode.TweenScale(new Vector2(scale, scale), defaultScaleAniTime/60f)
			.SetEase(FairyGUI.EaseType.SineInOut);
		// The window closes only after the move completes and the target is visible again.
		_mainNode.iconNode.TweenMove(pos, defaultScaleAniTime/60f)
			.SetEase(FairyGUI.EaseType.SineInOut)
			.OnComplete(tweener => {
			_targetNode.visible = true;
			CloseAndDispose();
		});
    }
}
