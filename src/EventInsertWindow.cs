/// <summary>
/// Shows an event's rewards and the current event chef's picture, splitting the list between chef
/// cells and other reward cells in the same way as EventAlertWindow. OnInit fills the list and the
/// header. Closing the window is what moves the game on: it may queue the chef popup, then records
/// clear data for the current event and reloads the main scene.
/// </summary>
public class EventInsertWindow : PopupWindow<CommonUI.EventInsertMainNode>
{
    EventData _eventData;
    int _maxChefId;
    public EventInsertWindow(EventData eventData)
    {
        PackageName = "CommonUI";
        ResourceName = "EventInsertMainNode";
        _eventData = eventData;
    }
    
    public override void Dispose()
    {
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _maxChefId = 0;
        _mainNode.mainNode.list.itemRenderer = itemRender;
        _mainNode.mainNode.list.itemProvider = itemProvider;
        _mainNode.mainNode.list.onClickItem.Add(onClickItemEvent);
        _mainNode.mainNode.list.numItems = _eventData.rewards.Count;
        
        // _maxChefId was just set to 0, so this id comes from
        // educationData.getCurrentEventChefId().
        var id = _maxChefId == 0 ? educationData.getCurrentEventChefId() : _maxChefId;
        var chef = EducationUI.EducationNode.Instance.mainData.getChefUIDataById(id);
        _mainNode.mainNode.iconNode.url = chef.objectConfig.FullShowUrl;
        _mainNode.mainNode.descLabel.text = string.Format(Common.LocalizedStringForKey("event collect {0} reward", true), _eventData.uiData.name);
    }

    private string itemProvider(int index)
    {
        var key = _eventData.rewards[index];
        var config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(key.Key);
        // Chef rewards get one item resource and all others another; itemRender casts on the same
        // test.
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

    public override void CloseBtnEvent()
    {
        base.CloseBtnEvent();

        var id = _maxChefId == 0 ? educationData.getCurrentEventChefId() : _maxChefId;
        var chef = educationData.getChefUIDataById(id);
        // The chef popup is queued only when the chef exists and its data status is not 3. Clear
        // data and the scene reload happen in every case.
        if (chef != null && chef.data.status != 3)
        {
            SingletonData<PopupManager>.Instance.NewGetChefId = id;
            SingletonData<PopupManager>.Instance.AddPopupOption(PopupNodeOption.ShowChefNode);
        }
        DataHandler<EventDataHandler>.Instance.updateEventClearData(educationData.currentEventData, true);
        SingletonData<PopupManager>.Instance.ReloadEducationScene("main");
    }

    private void onClickItemEvent(FairyGUI.EventContext content)
    {
        var cell = content.data as CommonUI.EventChefCellNode;
        if (cell != null && cell.chefUIData != null)
        {
            var window = new GastronomeWindow(cell.chefUIData.data);
            SingletonData<PopupManager>.Instance.ShowWindow(window);
        }
    }
}
