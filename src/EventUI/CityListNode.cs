/*
 * Drives the collapsible city list in the event window: a GList whose cells are CityListCellNode,
 * plus a status controller that toggles between an open and a closed state with transitions.
 * reloadView sets the item count, and itemRenderer binds each cell to its EventData and to the
 * click handler. Clicking a city closes the list and asks the owning EventWindow to move the map
 * to that event. Programmatic state changes through the dropDownType setter suppress the next
 * transition through the _canPlayAni flag.
 */
using FairyGUI;

namespace EventUI{
public class CityListNode : GComponent {
	public EventWindow					Window;
    private EventData[] _eventDatas;
    /// <summary>
    /// One-shot flag: when false, the next status change skips its transition and sets the flag
    /// back to true.
    /// </summary>
    private bool _canPlayAni = true;
    private CityListDropDownType _dropDownType;
	public Controller					status;
	public Controller					aniStatus;
	public CityListArrorButton1			arrorTopBtn;
	public CityListArrorButton			arrorDownBtn;
	public GImage						bg2;
	public GImage						bg3;
	public GList						list;
	public Transition					showDownAni;
	public Transition					showUpAni;

	public const string URL = "ui://4sig3o4pozg7i";

	public CityListNode()
	{
	}
	
	public override void ConstructFromResource()
	{
		base.ConstructFromResource();
		// base.ConstructFromResource builds the children and calls ConstructFromXML, so every
		// field used in awake is already bound.
		awake();
	}
	
	public override void Dispose()
	{
		onGObjectDestroy();
		base.Dispose();
	}

	private void awake()
	{
        dropDownType = CityListDropDownType.ShowUp;
        // The dropDownType setter cleared the flag; it is re-armed here because the onChanged
        // handler is only attached on the next line but one.
        _canPlayAni = true;
        list.itemRenderer = itemRenderer;
        status.onChanged.Add(TypeStatusChangeEvent);
		showUpAni.invalidateBatchingEveryFrame = true;
		showDownAni.invalidateBatchingEveryFrame = true;
	}

	private void onGObjectDestroy()
	{
	}

    public void reloadView(EventData[] eventDatas)
    {
        _eventDatas = eventDatas;
        // Setting numItems makes the list call itemRenderer for each index, so _eventDatas must be
        // assigned first.
        list.numItems = _eventDatas.Length;
    }

    private void itemRenderer(int index, GObject obj){
        CityListCellNode cityListCellNode = obj as CityListCellNode;
        // Only the last row selects line page 1; with 5 events, index 4 gets 1 and indices 0 to 3
        // get 0.
        cityListCellNode.lineStatus.selectedIndex = index == _eventDatas.Length - 1 ? 1 : 0 ;
        EventData eventData = _eventDatas[index];
        cityListCellNode.reloadView(eventData);
        // Cells are reused across renders, so the handler is removed before being added to keep
        // exactly one subscription.
        cityListCellNode.iconBtn.onClick.Remove(CityNodeTouchEvent);
        cityListCellNode.iconBtn.onClick.Add(CityNodeTouchEvent);
    }

    public void SetSelectNode(EventData eventData){
        // Every cell is cleared first, then the first cell bound to the same EventData instance
        // (reference equality) is marked. Only cells that are currently children of the list are
        // searched.
        UnSetSelectNode();
        foreach (GObject obj in list.GetChildren())
        {
            CityListCellNode cityListCellNode = obj as CityListCellNode;
            if(cityListCellNode.eventData == eventData){
                cityListCellNode.iconBtn.selectStatus.selectedIndex = 1;
                break;
            }
        }
    }
    
    private void UnSetSelectNode(){
        foreach (GObject obj in list.GetChildren())
        {
            CityListCellNode cityListCellNode = obj as CityListCellNode;
            cityListCellNode.iconBtn.selectStatus.selectedIndex = 0;
        }
    }

    private void TypeStatusChangeEvent(){
        // After a programmatic change through dropDownType, this call only re-arms the flag and
        // plays nothing.
        if(!_canPlayAni){
            _canPlayAni = true;
            return;
        }
        // Index 1 plays showDownAni and records ShowDown; any other index plays showUpAni and
        // records ShowUp.
        if(status.selectedIndex == 1){
            showDownAni.Play();
            _dropDownType = CityListDropDownType.ShowDown;
            
        }else{
            showUpAni.Play();
            _dropDownType = CityListDropDownType.ShowUp;

        }
    }

	private CityListDropDownType dropDownType{
		get{
			return _dropDownType;
		}
		set{
			_dropDownType = value;
			// Clearing the flag makes the status change below skip its transition; the arrow
			// buttons and aniStatus are set directly instead.
			_canPlayAni = false;
			if(_dropDownType == CityListDropDownType.ShowUp){
				status.selectedIndex = 0;
				aniStatus.selectedIndex = 0;
				arrorTopBtn.selected = true;
				arrorDownBtn.selected = false;
			}else{
				status.selectedIndex = 1;
				aniStatus.selectedIndex = 1;
				arrorTopBtn.selected = false;
				arrorDownBtn.selected = true;
			}
		}
	}

    /// <summary>
	/// 設定列表打開
	/// </summary>
	public void SetTypeStatusUpChange(){
		if(status.selectedIndex == 1){
			return;
		}
		// Selecting index 1 fires onChanged, which plays showDownAni unless a transition is being
		// suppressed.
		status.selectedIndex = 1;
	}

	/// <summary>
	/// 設定列表關閉
	/// </summary>
	public void SetTypeStatusDownChange(){
		if(status.selectedIndex == 0){
			return;
		}
		status.selectedIndex = 0;
	}

	private void CityNodeTouchEvent(EventContext context){
		CityListButton button = context.sender as CityListButton;
		// Closes the list before the window starts moving the map to the clicked event.
		SetTypeStatusDownChange();
		Window.MoveEventNode(button.eventData,true);
	}

	public static CityListNode CreateInstance()
	{
		return (CityListNode)UIPackage.CreateObject("EventUI", "CityListNode");
	}

	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		base.ConstructFromXML(xml);

		status = GetControllerAt(0);
		aniStatus = GetControllerAt(1);
		arrorTopBtn = (CityListArrorButton1)GetChildAt(0);
		arrorDownBtn = (CityListArrorButton)GetChildAt(1);
		bg2 = (GImage)GetChildAt(2);
		bg3 = (GImage)GetChildAt(3);
		list = (GList)GetChildAt(4);
		showDownAni = GetTransitionAt(0);
		showUpAni = GetTransitionAt(1);
	}
}
}
