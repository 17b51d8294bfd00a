/*
 * Shows one city entry in the drop-down city list: reloadView binds an EventData, picks a status
 * page from its status code and subscribes to that event's countdown events. Unlock-countdown
 * ticks update a time label, refresh ticks update the icon button's title, and either countdown's
 * end rebuilds the whole view. Every rebuild first detaches all four handlers from the bound
 * EventData, so a cell is subscribed at most once and only to the event it currently shows.
 * Dispose detaches them as well.
 */
using CommonUI;
using FairyGUI;

namespace EventUI{
public class CityListCellNode : GComponent {
	public EventData 					eventData;
	public Controller					status;
	public Controller					lineStatus;
	public CityListButton				iconBtn;
	public GTextField					titleLabel2;
	public GImage						line;
	public GComponent					timeNode;

	public const string URL = "ui://4sig3o4pozg7g";

	public CityListCellNode()
	{
	}

	public override void Dispose()
	{	
		if(eventData != null){
			eventData.onEventUnlockUpdateEvent -= onEventUnlockUpdateEvent;
			eventData.onEventUnlockOverEvent -= onEventUnlockOverEvent;
			eventData.onEventRefreshUpdateEvent -= onEventRefreshUpdateEvent;
			eventData.onEventRefreshOverEvent -= onEventRefreshOverEvent;
		}
		base.Dispose();
	}
	
	/// <summary>
	/// Public entry used by the list renderer; it also hands the same EventData to the icon button
	/// before drawing.
	/// </summary>
	public void reloadView(EventData eventData){
		// Handlers are removed from the previously shown EventData, so a cell recycled by the list
		// is no longer called back by a city it no longer shows.
		RemoveEventHandlers();
		this.eventData = eventData;
		iconBtn.eventData = this.eventData;
		reloadView();
	}

	/// <summary>
	/// Also re-run by the two "over" handlers when a countdown ends, so handlers are removed again
	/// before any are added. Status codes map to pages: 1 is "lock", 2 is "unlock" or "unlockMain"
	/// depending on isEvent, and 3 is "refresh". Any other code leaves the previous page selected.
	/// </summary>
	private void reloadView(){
		RemoveEventHandlers();
		iconBtn.text = eventData.uiData.name;
		iconBtn.icon = eventData.uiData.objectConfig.FullUrl;
		iconBtn.shadowIcon.url = eventData.uiData.shadowUrl;
		if(eventData.status == 1){
			status.selectedPage = "lock";
		}else if(eventData.status == 2){
			if(eventData.isEvent){
				status.selectedPage = "unlock";
				// Only status 2 with isEvent listens for the unlock countdown; "unlockMain" gets
				// no handlers.
				eventData.onEventUnlockUpdateEvent += onEventUnlockUpdateEvent;
				eventData.onEventUnlockOverEvent += onEventUnlockOverEvent;
				titleLabel2.text = eventData.uiData.completeProgressString;
			}else{
				status.selectedPage = "unlockMain";
			}
		}else if(eventData.status == 3){
			status.selectedPage = "refresh";
			eventData.onEventRefreshUpdateEvent += onEventRefreshUpdateEvent;
			eventData.onEventRefreshOverEvent += onEventRefreshOverEvent;
		}
		// The icon button mirrors the cell's page, so both controllers need pages with the same
		// names.
		iconBtn.status.selectedPage = status.selectedPage;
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
		// The time child is cast to EventTimeNode here, so the package must build that child as an
		// EventTimeNode.
		EventTimeNode node = (EventTimeNode)timeNode;
		node.timeLabel.text = DateTimeFormatter.ClockHour.GetFormatString(eventData.limitRemainTime);
	}

	private void onEventUnlockOverEvent(){
		reloadView();
	}

	private void onEventRefreshUpdateEvent(){
		// Refresh time is shown as the button's title rather than in the time node.
		iconBtn.title = DateTimeFormatter.ClockHour.GetFormatString(eventData.refreshRemainTime);
	}

	private void onEventRefreshOverEvent(){
		reloadView();
	}

	public static CityListCellNode CreateInstance()
	{
		return (CityListCellNode)UIPackage.CreateObject("EventUI", "CityListCellNode");
	}

	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		base.ConstructFromXML(xml);

		// Controllers and children are bound by index, so these indices must match the order in
		// the FairyGUI package.
		status = GetControllerAt(0);
		lineStatus = GetControllerAt(1);
		iconBtn = (CityListButton)GetChildAt(0);
		titleLabel2 = (GTextField)GetChildAt(1);
		line = (GImage)GetChildAt(2);
		timeNode = (GComponent)GetChildAt(3);
	}
}
}
