/*
 * Shows a popup for one event's data, picking a page by the type string and filling in timers, gem
 * costs, progress text and a reward list from the EventData. reloadView sets the page and, for the
 * timed types, subscribes to the EventData's unlock and refresh events. When the unlock timer ends
 * the window switches itself to RefreshByGem, and when the refresh timer ends it switches to
 * EventEnter; each switch rebuilds the view through reloadView. When opened from a map node, the
 * show and hide animations fly the city icon between that node and its place in the popup. Closing
 * records clear data and reloads scenes for the timeout types, and Dispose detaches all four
 * handlers.
 */
using UnityEngine;

public class EventAlertWindow : PopupWindow<CommonUI.EventAlertMainNode>
{
    /// <summary>
    /// Every constant except WindowName is also a page name: reloadView assigns _type, or BackHome,
    /// straight to the main node's status controller, so these strings must match the page names in
    /// the UI package.
    /// </summary>
    public const string EventShow = "eventShow";
    public const string EventEnter = "eventEnter";
    public const string EventLock = "eventLock";
    public const string EventComingSoon = "eventComingSoon";
    public const string BackHome = "backHome";
    public const string RefreshByGem = "refreshByGem";
    public const string EventTimeOut = "eventTimeOut";
    public const string EventOverTime = "eventOvertime";
    /// <summary>
    /// EventWindow compares the name carried by PopupWindowWillHideNotification with WindowName to
    /// react when this popup starts hiding.
    /// </summary>
    public const string WindowName = "EventAlertMainNode";
    
    EventData _eventData;
    /// <summary>
    /// The current page type; the timer-over handlers reassign it before calling reloadView again.
    /// </summary>
    string _type;
    bool _showProgress;
    /// <summary>
    /// The map node the popup grows from and shrinks back into; null selects the normal animation.
    /// </summary>
    FairyGUI.GObject _targetNode;

    public EventAlertWindow(EventData eventData, string type, bool showProgress = false, FairyGUI.GObject targetNode = null)
    {
        PackageName = "CommonUI";
        ResourceName = WindowName;
        _type = type;
        _eventData = eventData;
        _showProgress = showProgress;
        _targetNode = targetNode;
        // A non-null target selects the Small animation type; the Small overrides below still fall
        // back to the base animation if the node is gone by the time they run.
        if (_targetNode != null)
        {
            windowAniType = WindowAniType.Small;
        }
        else
        {
            windowAniType = WindowAniType.Normal;
        }
    }

    protected override void SmallShowAnimation(DG.Tweening.TweenCallback callback)
    {
		// If the target or its parent is disposed or detached, there is no position to fly from,
		// so the base animation runs instead.
		if (_targetNode == null || _targetNode.isDisposed || _targetNode.parent == null || _targetNode.parent.isDisposed)
		{
			base.SmallShowAnimation(callback);
			return;
		}
		
		// The modal background starts fully transparent and the map node is hidden, so only the
		// flying icon is seen at first; the fade below brings the background back to
		// BackgroundAlpha.
		FairyGUI.GRoot.inst.modalLayer.alpha = 0;
        _targetNode.visible = false;
        
		// Durations count in 60ths of a second. The move takes 14/60f, about 0.233 s. The fade
		// lasts 4/60f after a 10/60f delay, so both end at frame 14.
		int defaultScaleAniTime = 14;
		
		FairyGUI.GObject tar = _targetNode;
		
        // The target's position is converted from its parent's space into _mainNode's space. When
        // the pivot is not the anchor, size * pivotX is added to reach the pivot point. For
        // example, a 100x80 node with pivotX 0.5 shifts by (50, 40), because pivotX is used for
        // both axes.
        Vector2 endPos = tar.parent.TransformPoint(tar.xy, _mainNode);
        if (!tar.pivotAsAnchor)
        {
            endPos+= tar.size * tar.pivotX;
        }
        // The icon is moved onto the map node and tweened back to its laid-out position. Batching
        // is invalidated on every tween update so the moving icon is redrawn.
        var startPos = _mainNode.cityIconNode.xy;
        _mainNode.cityIconNode.xy = endPos;
		_mainNode.cityIconNode.TweenMove(startPos, defaultScaleAniTime/60f)
			.SetEase(FairyGUI.EaseType.SineInOut)
			.OnUpdate(tweener => {
				InvalidateBatchingState();
			});
		
		FairyGUI.GRoot.inst.modalLayer.TweenFade(BackgroundAlpha, 4/60f).SetDelay(10/60f).SetEase(FairyGUI.EaseType.SineInOut);
        // The show callback runs only when showInAni finishes, not when the move tween ends.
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
		
        // Everything except the city icon is hidden and touch is turned off, so the popup cannot
        // be used while the icon shrinks back.
        FairyGUI.GRoot.inst.modalLayer.alpha = 0;
        _mainNode.touchable = false;
        _mainNode.mainNode.visible = false;
		_mainNode.closeButton.visible = false;

		int defaultScaleAniTime = 14;
        
        var cityNode = _targetNode as EventUI.CityNode;
		FairyGUI.GObject tar = _targetNode;
		// The end scale is the target's width over the icon's width; a 60-wide node and a 120-wide
		// icon give 0.5. For a CityNode, its bg width times scaleX is used instead of actualWidth.
		var scale = tar.actualWidth / _mainNode.cityIconNode.actualWidth;

		if(cityNode != null)
		{
			scale = cityNode.scaleX * cityNode.bg.width / _mainNode.cityIconNode.actualWidth;
		}
		
        // Same conversion to _mainNode space and pivot shift as in the show animation, so the icon
        // lands where it started.
        Vector2 pos = tar.parent.TransformPoint(tar.xy, _mainNode);
        if (!tar.pivotAsAnchor)
        {
            pos+= tar.size * tar.pivotX;
        }
        // The scale and the move use the same duration and ease, so the icon reaches its size and
        // position together.
        _mainNode.cityIconNode.TweenScale(new Vector2(scale, scale), defaultScaleAniTime/60f)
			.SetEase(FairyGUI.EaseType.SineInOut);
		// The window is closed and disposed only in the move tween's OnComplete. This happens
		// after the map node is shown again and, for a CityNode, after its own show animation is
		// started.
		_mainNode.cityIconNode.TweenMove(pos, defaultScaleAniTime/60f)
			.SetEase(FairyGUI.EaseType.SineInOut)
			.OnComplete(tweener => {
			_targetNode.visible = true;
            if (cityNode != null)
            {
                cityNode.showInAni.Play();
            }

            CloseAndDispose();
		});
    }

    public override void Dispose()
    {
        // Detaches all four handlers that reloadView may have attached, so the EventData stops
        // calling into this window. _eventData is then cleared, so nothing may use it after
        // Dispose.
        _eventData.onEventUnlockUpdateEvent -= onEventUnlockUpdateEvent;
        _eventData.onEventUnlockOverEvent -= onEventUnlockOverEvent;
        _eventData.onEventRefreshUpdateEvent -= onEventRefreshUpdateEvent;
        _eventData.onEventRefreshOverEvent -= onEventRefreshOverEvent;
        _eventData = null;
        
        base.Dispose();
    }
    protected override void OnInit()
    {
        base.OnInit();
        // The list gets both a provider and a renderer because chef rewards and other rewards use
        // different item resources. reloadView then sets numItems, which makes the list create and
        // render the items.
        _mainNode.mainNode.rewardList.itemRenderer = itemRender;
        _mainNode.mainNode.rewardList.itemProvider = itemProvider;
        _mainNode.mainNode.rewardList.onClickItem.Add(onClickItemEvent);
        
        reloadView();
    }

    private void reloadView()
    {
        // Runs on init and again each time a timer-over handler changes _type, so it resets the ok
        // button page and the shared texts first.
        _mainNode.mainNode.okButton.status.selectedPage = "go";
        _mainNode.cityIconNode.icon = _eventData.uiData.objectConfig.FullShowUrl;
        _mainNode.cityIconNode.text = _eventData.uiData.name;
        _mainNode.cityIconNode.shadowIcon.url = _eventData.uiData.shadowUrl;
        _mainNode.mainNode.titleLabel.text = _eventData.uiData.name;
        if (_eventData.isEvent)
        {
            // Removing all handlers before adding the ones for the new type stops repeated reloads
            // from subscribing twice. Removing a handler that is not attached does nothing.
            _eventData.onEventUnlockUpdateEvent -= onEventUnlockUpdateEvent;
            _eventData.onEventUnlockOverEvent -= onEventUnlockOverEvent;
            _eventData.onEventRefreshUpdateEvent -= onEventRefreshUpdateEvent;
            _eventData.onEventRefreshOverEvent -= onEventRefreshOverEvent;
            _mainNode.mainNode.status.selectedPage = _type;
            if (_type == EventShow)
            {
                _eventData.onEventUnlockUpdateEvent += onEventUnlockUpdateEvent;
                // The handler is also called once directly so the time label is filled before the
                // first update event arrives.
                onEventUnlockUpdateEvent();
            }
            else if (_type == EventEnter)
            {
                // EventEnter also listens for the unlock timer ending, which switches the window
                // to RefreshByGem.
                _mainNode.mainNode.okButton.onClick.Add(eventEnterOkButtonEvent);
                _eventData.onEventUnlockUpdateEvent += onEventUnlockUpdateEvent;
                _eventData.onEventUnlockOverEvent += onEventUnlockOverEvent;
                onEventUnlockUpdateEvent();
            }
            else if (_type == EventLock)
            {
                // EventLock shows the food that the event's condition requires, looked up by its
                // FoodId.
                var foodId = _eventData.conditionConfig.FoodId;
                var foodData = EducationUI.EducationNode.Instance.mainData.getFoodUIData(foodId);
                _mainNode.mainNode.unlockNode.foodNode.iconNode.url = foodData.objectConfig.FullUrl;
                _mainNode.mainNode.unlockNode.foodNode.levelLabel.text = foodData.idString;
            }
            else if (_type == RefreshByGem)
            {
                // Shows the full LimitTime from config rather than a remaining time, plus the
                // current gem price. It then listens for the refresh timer, whose end moves the
                // window to EventEnter.
                _mainNode.mainNode.timeNode.timeLabel.text = DateTimeFormatter.ClockHour.GetFormatString(_eventData.config.LimitTime);
                _mainNode.mainNode.gemBtn.text = _eventData.refreshCostGem.ToString();
                _mainNode.mainNode.gemBtn.titleLabel.text = Common.LocalizedStringForKey("Try again now", true);
                _mainNode.mainNode.gemBtn.onClick.Add(refreshByGemButtonEvent);
                _eventData.onEventRefreshOverEvent += onEventRefreshOverEvent;
                _eventData.onEventRefreshUpdateEvent += onEventRefreshUpdateEvent;
                onEventRefreshUpdateEvent();
            }
            else if (_type == EventTimeOut)
            {
                _mainNode.mainNode.timeOutLabel.text = Common.LocalizedStringForKey("Time out!", true);
                // Progress reads, for example, (7/20) when currentFoodId is 7 and MaxFoodId is 20,
                // and is placed into the localized sentence.
                var progress = string.Format("({0}/{1})", _eventData.currentFoodId, _eventData.config.MaxFoodId);
                _mainNode.mainNode.timeOutDescLabel.text = string.Format(Common.LocalizedStringForKey("You have collected {0} dishes. Try again next time!", true), progress);
            }
            else if (_type == EventOverTime)
            {
                _mainNode.mainNode.overtimeBtn.onClick.Add(eventOvertimeButtonEvent);
                _mainNode.mainNode.timeOutLabel.text = Common.LocalizedStringForKey("Time out!", true);
                var progress = string.Format("({0}/{1})", _eventData.currentFoodId, _eventData.config.MaxFoodId);
                _mainNode.mainNode.timeOutDescLabel.text = string.Format(Common.LocalizedStringForKey("You have collected {0} dishes.", true), progress);
                _mainNode.mainNode.overtimeDescLabel.text = Common.LocalizedStringForKey("Want more time?", true);
                _mainNode.mainNode.overtimeBtn.titleLabel.text = string.Format("+ {0}", DateTimeFormatter.Default.GetFormatString(_eventData.config.Overtime.Time));
                _mainNode.mainNode.overtimeBtn.title = _eventData.overtimeCostGem.ToString();
                // Each time this page is built, the EventData's singleOvertimeCount goes up by
                // one, including rebuilds.
                _eventData.singleOvertimeCount++;
            }
            else if (_type == EventComingSoon)
            {
            }

            // numItems is set for every event type, after the type-specific setup.
            _mainNode.mainNode.rewardList.numItems = _eventData.rewards.Count;
            // Status 2 maps to the icon's unlock page, 3 to refresh, and any other value to lock.
            if(_eventData.status == 2)
            {
                _mainNode.cityIconNode.status.selectedPage = "unlock";
            }
            else if(_eventData.status == 3)
            {
                _mainNode.cityIconNode.status.selectedPage = "refresh";
            }
            else
            {
                _mainNode.cityIconNode.status.selectedPage = "lock";
            }
            
            // The dish count in the description comes from completeProgressString when progress
            // was requested, from MaxFoodId on the RefreshByGem page, and from targetFoodId
            // otherwise.
            if (_showProgress)
            {
                _mainNode.mainNode.descLabel.text = string.Format(Common.LocalizedStringForKey("Collect {0} dishes", true), _eventData.uiData.completeProgressString);
            }
            else if (_type == RefreshByGem)
            {
                _mainNode.mainNode.descLabel.text = string.Format(Common.LocalizedStringForKey("Collect {0} dishes", true), _eventData.config.MaxFoodId);
            }
            else
            {
                _mainNode.mainNode.descLabel.text = string.Format(Common.LocalizedStringForKey("Collect {0} dishes", true), _eventData.uiData.targetFoodId);
            }
            
        }
        else
        {
            // Non-event data shows the BackHome page instead, whose ok button hides all windows.
            _mainNode.mainNode.status.selectedPage = BackHome;
            _mainNode.mainNode.okButton.onClick.Add(backHomeOkButtonEvent);
            _mainNode.mainNode.backHomeLabel.text = string.Format(Common.LocalizedStringForKey("you have collected ({0}/{1}) dishes go back and keep merging!", true), _eventData.currentFoodId, _eventData.config.MaxFoodId);
        }
    }

    /// <summary>
    /// Returns one of two item resource URLs, chosen by whether the reward's object config has Type
    /// "chef". itemRender makes the same test and casts to the matching cell class, so the two must
    /// stay in step.
    /// </summary>
    private string itemProvider(int index)
    {
        var key = _eventData.rewards[index];
        var config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(key.Key);
        if (config.Type == "chef")
        {
            return "ui://qplaitbvozg7tahh";
        }
        else
        {
            return "ui://qplaitbvozg7e";
        }
    }

    private void itemRender(int index, FairyGUI.GObject obj)
    {
        // Chef rewards are resolved through the config's Fid to chef UI data; other rewards pass
        // the reward entry itself to the cell.
        var key = _eventData.rewards[index];
        var config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(key.Key);
        if (config.Type == "chef")
        {
            var node = obj as CommonUI.EventChefCellNode;
            var chef = EducationUI.EducationNode.Instance.mainData.getChefUIDataById(config.Fid);
            node.reloadData(chef);
        }
        else
        {
            var node = obj as CommonUI.EventRewardCellNode;
            node.reloadData(key);
        }
    }

    private void eventEnterOkButtonEvent()
    {
        // Posts the notification first, then asks PopupManager to reload the scene for this
        // event's config key.
        GuideDataHandler.PostNotification("GoEventSceneNotification", null);
        SingletonData<PopupManager>.Instance.ReloadEducationScene(_eventData.config.Key);
    }

    private void backHomeOkButtonEvent()
    {
        SingletonData<PopupManager>.Instance.HideAllWindow();
    }
    
    private void eventOvertimeButtonEvent()
    {
        // If gems are short, the shop opens and nothing is spent. Otherwise the cost is paid
        // before overtime is applied.
        var notEnoughGem = _eventData.overtimeCostGem;
        if (!educationData.checkGemEnough(notEnoughGem))
        {
            EducationUI.EducationNode.Instance.shopProductEvent();
            return;
        }
        
        educationData.costGem(notEnoughGem);
        // When the current event data is an event, a reward popup is queued, overtime is applied
        // and only this window closes. Otherwise the event's scene is reloaded after applying
        // overtime.
        if (educationData.currentEventData.isEvent)
        {
            SingletonData<PopupManager>.Instance.AddPopupOption(PopupNodeOption.EventShowReward);
            _eventData.eventOvertime();
            CloseAndDispose();
        }
        else
        {
            _eventData.eventOvertime();
            SingletonData<PopupManager>.Instance.ReloadEducationScene(_eventData.config.Key);
        }
    }

    private void refreshByGemButtonEvent()
    {
        // Uses the same gem check as overtime; after paying, the event is unlocked and its scene
        // is reloaded.
        var notEnoughGem = _eventData.refreshCostGem;
        if (!educationData.checkGemEnough(notEnoughGem))
        {
            EducationUI.EducationNode.Instance.shopProductEvent();
            return;
        }
        
        educationData.costGem(notEnoughGem);
        _eventData.eventUnlock();
        GuideDataHandler.PostNotification("GoEventSceneNotification", null);
        SingletonData<PopupManager>.Instance.ReloadEducationScene(_eventData.config.Key);
    }

    public override void CloseBtnEvent()
    {
        // base.CloseBtnEvent runs first, and then the page type decides what follows.
        base.CloseBtnEvent();
        
        // Closing the overtime offer always records clear data. When the current data is an event,
        // it also queues the back-to-event popup for this id and reloads the main scene, as
        // closing a timeout page does.
        if (_eventData.isEvent && _type == EventOverTime)
        {
            if (educationData.currentEventData.isEvent)
            {
                SingletonData<PopupManager>.Instance.BackEventId = _eventData.id;
                SingletonData<PopupManager>.Instance.AddPopupOption(PopupNodeOption.BackEventNode);
                DataHandler<EventDataHandler>.Instance.updateEventClearData(_eventData, true);
                SingletonData<PopupManager>.Instance.ReloadEducationScene("main");
            }
            else
            {
                DataHandler<EventDataHandler>.Instance.updateEventClearData(_eventData, true);
            }
        }
        else if (_eventData.isEvent && _type == EventTimeOut)
        {
            SingletonData<PopupManager>.Instance.BackEventId = _eventData.id;
            SingletonData<PopupManager>.Instance.AddPopupOption(PopupNodeOption.BackEventNode);
            DataHandler<EventDataHandler>.Instance.updateEventClearData(_eventData, true);
            SingletonData<PopupManager>.Instance.ReloadEducationScene("main");
        }
        else if (_eventData.isEvent && _type == EventShow && educationData.currentEventData == _eventData)
        {
            // Closing the show page starts the unlock only when this EventData is the current
            // event data.
            _eventData.eventUnlockStart();
        }
    }
    
    private void onEventUnlockUpdateEvent()
    {
        // Called on each unlock timer update and once by reloadView; shows limitRemainTime as a
        // clock.
        _mainNode.mainNode.timeNode.timeLabel.text = DateTimeFormatter.ClockHour.GetFormatString(_eventData.limitRemainTime);
    }

    private void onEventUnlockOverEvent()
    {
        _type = EventAlertWindow.RefreshByGem;
        reloadView();
    }

    private void onEventRefreshUpdateEvent()
    {
        // Writes the refresh countdown into the city icon's text, replacing the event name. On the
        // RefreshByGem page it also re-reads refreshCostGem each update.
        _mainNode.cityIconNode.text = DateTimeFormatter.ClockHour.GetFormatString(_eventData.refreshRemainTime);
        if (_type == RefreshByGem)
        {
            _mainNode.mainNode.gemBtn.text = _eventData.refreshCostGem.ToString();
        }
    }

    private void onEventRefreshOverEvent()
    {
        _type = EventAlertWindow.EventEnter;
        reloadView();
    }
    
    private void onClickItemEvent(FairyGUI.EventContext content)
    {
       // Only chef cells that carry chef data open a GastronomeWindow; other reward cells fail the
       // cast and are ignored.
       var cell = content.data as CommonUI.EventChefCellNode;
       if (cell != null && cell.chefUIData != null)
       {
            var window = new GastronomeWindow(cell.chefUIData.data);
			SingletonData<PopupManager>.Instance.ShowWindow(window);
       }
    }
}
