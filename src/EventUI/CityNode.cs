/*
 * Shows one city marker button laid over the world map and bound to an EventData. Its status page
 * and countdown subscriptions follow the event's status code. A click collapses the city list and
 * asks the window to move the map to this event, then ignores touches for half a second.
 * WorldmapMainNode assigns xyNode and worldmapMainNode and keeps the marker positioned over the
 * map.
 */
using FairyGUI;

namespace EventUI{
public class CityNode : GButton {
	public EventData 					eventData;
	public GObject 						xyNode;
	public WorldmapMainNode				worldmapMainNode;
	public Controller					arrorStatus;
	public Controller					status;
	public Controller					arrorIconStatus;
	public GImage						pointIcon;
	public GLoader						arror;
	public GLoader						bg;
	public GLoader						shadowIcon;
	public GImage						lockIcon;
	public GTextField					timeLabel;
	public Transition					showInAni;

	public const string URL = "ui://4sig3o4pozg7c";

	public CityNode()
	{
	}

	public override void Dispose()
	{
		// Cancels the pending touch reset so the timer cannot call back into a disposed button.
		Timers.inst.Remove(ResetTouchable);
		if(eventData != null){
			eventData.onEventUnlockUpdateEvent -= onEventUnlockUpdateEvent;
			eventData.onEventUnlockOverEvent -= onEventUnlockOverEvent;
			eventData.onEventRefreshUpdateEvent -= onEventRefreshUpdateEvent;
			eventData.onEventRefreshOverEvent -= onEventRefreshOverEvent;
		}
		base.Dispose();
	}

	public void reloadView(EventData eventData){
		RemoveEventHandlers();
		this.eventData = eventData;
		reloadView();
	}

	private void reloadView(){
		// Also reached from the two "over" handlers, so all handlers are removed before new ones
		// are added.
		RemoveEventHandlers();
		this.text = eventData.uiData.name;
		this.icon = eventData.uiData.objectConfig.FullShowUrl;
		shadowIcon.url = eventData.uiData.shadowUrl;
		// Code 1 shows "lock" and code 3 shows "refresh" with the refresh countdown. Every other
		// code, 2 included, shows "unlock" and listens for the unlock countdown.
		if(eventData.status == 1){
			status.selectedPage = "lock";
		}else if(eventData.status == 3){
			status.selectedPage = "refresh";
			eventData.onEventRefreshUpdateEvent += onEventRefreshUpdateEvent;
			eventData.onEventRefreshOverEvent += onEventRefreshOverEvent;
		}else{
			status.selectedPage = "unlock";
			eventData.onEventUnlockUpdateEvent += onEventUnlockUpdateEvent;
			eventData.onEventUnlockOverEvent += onEventUnlockOverEvent;
		}
	}

	public void popupEventAlertWindow(){
		if(!this.touchable){
			return;
		}
		// Ignores taps for 0.5 s; the timer runs ResetTouchable once.
		this.touchable = false;
		Timers.inst.Add(0.5f,1,ResetTouchable);
		// Closing the list first matches a tap on the city list, which also closes it before
		// moving the map.
		this.worldmapMainNode.Window.mainNode.listNode.SetTypeStatusDownChange();
		this.worldmapMainNode.Window.MoveEventNode(eventData, true);
	}

	private void ResetTouchable(object param = null){
		this.touchable = true;
	}

	private void RemoveEventHandlers(){
		if(eventData != null){
			eventData.onEventUnlockUpdateEvent -= onEventUnlockUpdateEvent;
			eventData.onEventUnlockOverEvent -= onEventUnlockOverEvent;
			eventData.onEventRefreshUpdateEvent -= onEventRefreshUpdateEvent;
			eventData.onEventRefreshOverEvent -= onEventRefreshOverEvent;
		}
	}

	private void onEventUnlockUpdateEvent(){
	}

	private void onEventUnlockOverEvent(){
		reloadView();
	}

	private void onEventRefreshUpdateEvent(){
		timeLabel.text = DateTimeFormatter.ClockHour.GetFormatString(eventData.refreshRemainTime);
	}

	private void onEventRefreshOverEvent(){
		reloadView();
	}

	public static CityNode CreateInstance()
	{
		return (CityNode)UIPackage.CreateObject("EventUI", "CityNode");
	}

	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		base.ConstructFromXML(xml);

		// Controllers and children are bound by index, so these must match the package layout.
		arrorStatus = GetControllerAt(0);
		status = GetControllerAt(1);
		arrorIconStatus = GetControllerAt(2);
		pointIcon = (GImage)GetChildAt(0);
		arror = (GLoader)GetChildAt(1);
		bg = (GLoader)GetChildAt(2);
		shadowIcon = (GLoader)GetChildAt(4);
		lockIcon = (GImage)GetChildAt(5);
		timeLabel = (GTextField)GetChildAt(7);
		showInAni = GetTransitionAt(0);
	}
}
}
