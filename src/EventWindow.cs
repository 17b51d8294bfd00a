/// <summary>
/// Opens the world map of events and, once shown, centers on one event: the one passed in or, if
/// none was given, the one the main data reports as currently shown. MoveEventNode lets only one
/// move run at a time. When a move ends, it either opens an EventAlertWindow for that city, with
/// the type and progress chosen from the event's status, or refreshes the list and re-enables map
/// gestures. The window refreshes the list when an EventAlertWindow starts hiding, and in Dispose
/// it unregisters and removes its UI package.
/// </summary>
public class EventWindow : PopupWindow<EventUI.WorldmapMainNode>
{
	public const string WindowResourceName = "WorldmapMainNode";
	
	BaseUISource _uiSource;
    EventData[] _eventDatas;
    private EventData _newUnlockEventData;
    private bool _moveEventAni;
    private bool _autoShowPopup;
	public EventWindow(EventData newUnlockEventData = null, bool autoShowPopup = true, bool hadPopupAni = true)
	{
		_uiSource = new BaseUISource(true, "EventUI", "WorldMapUI");
		AddUISource(_uiSource);
		
		HadPopupAni = hadPopupAni;
        PackageName = "EventUI";
        ResourceName = WindowResourceName;
        _newUnlockEventData = newUnlockEventData;
        _autoShowPopup = autoShowPopup;
	}
	
	public override void Dispose()
	{
        _uiSource.RemovePackage();

        GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister("PopupWindowWillHideNotification", this, null);
		base.Dispose();
	}

	protected override void DoShowAnimation()
	{
		// Showing skips any animation and calls OnShown directly.
		OnShown();
	}
	
	protected override void OnShown()
	{
		base.OnShown();
        // Picks the default event before selecting and moving, so the calls below get a value when
        // none was passed in.
        if (_newUnlockEventData == null)
        {
            ShowFirstEvent();
        }

		_mainNode.listNode.SetSelectNode(_newUnlockEventData);
        MoveEventNode(_newUnlockEventData, _autoShowPopup);
	}

    private void ShowFirstEvent()
    {
        _newUnlockEventData = EducationUI.EducationNode.Instance.mainData.getCurrentShowEventData();   
    }
	
	protected override void OnInit()
	{
		base.OnInit();
        _eventDatas = EducationUI.EducationNode.Instance.mainData.allEventDataList;
        _mainNode.reloadView(_eventDatas, this);
        GameLib.NotificationCenter.NotificationCenter.Default.Register("PopupWindowWillHideNotification", this, msg =>
        {
            string name = ObjectConvert.toString(msg.UserInfo);
            if (name == EventAlertWindow.WindowName)
            {
                _mainNode.listNode.SetTypeStatusUpChange();
                
            }     
        });
	}
    
    public void MoveEventNode(EventData data, bool autoShowPopup = true)
    {
        // A call made while a move is running is dropped, not queued; the flag is cleared in the
        // completion callback.
        if (_moveEventAni)
        {
            return;
        }

        _moveEventAni = true;
        _mainNode.listNode.SetSelectNode(data);
        _mainNode.runEventMoveAction(data, () =>
        {
            if (autoShowPopup)
            {
                CityPopupWindow(data);
            }
            else
            {
                _mainNode.listNode.SetTypeStatusUpChange();
                UpdateMapNodeEnableGesture();
            }
          
            _moveEventAni = false;
        });
    }

    void CityPopupWindow(EventData data)
    {
        EventUI.CityNode node = _mainNode.GetCityNode(data.id);
        string node_type = null;
        bool showProgress = false;
        // Status 1 gives the coming-soon or lock page, and 2 the enter page with progress. Status
        // 3 gives the overtime page when checkOvertime is true and the gem refresh page otherwise.
        // Any other status leaves the type null.
        if (data.status == 1)
        {
            node_type = data.isComingSoon ? EventAlertWindow.EventComingSoon : EventAlertWindow.EventLock;
            showProgress = false;
        }
        else if (data.status == 2)
        {
            node_type = EventAlertWindow.EventEnter;
            showProgress = true;
        }
        else if (data.status == 3)
        {
            node_type = data.checkOvertime() ? EventAlertWindow.EventOverTime : EventAlertWindow.RefreshByGem;
            showProgress = false;
        }
        EventAlertWindow window = new EventAlertWindow(data, node_type, showProgress, node);
        SingletonData<PopupManager>.Instance.ShowWindow(window);
        // Map gestures are re-enabled once the alert leaves the stage.
        window.addRemovedFromStageEvent(UpdateMapNodeEnableGesture);
    }

    void UpdateMapNodeEnableGesture()
    {
        // Each level is checked for disposal because this runs from callbacks that can fire after
        // the map is gone.
        if (!_mainNode.isDisposed && !_mainNode.cityMapNode.isDisposed && !_mainNode.cityMapNode.mapNode.isDisposed)
            _mainNode.cityMapNode.mapNode.setEnableGesture(true);
    }
}
