/*
 * Shows what an event needs to unlock: the required food's icon and level, and a list of chef data
 * fetched from the main data with the argument 3. Tapping a chef cell that has chef data opens a
 * GastronomeWindow for it.
 */
using System.Collections.Generic;

public class EventLockWindow : PopupWindow<CommonUI.EventLockMainNode>
{
    EventData _eventData;
    List<ChefData> _chefDatas;
	public EventLockWindow(EventData eventData)
	{
        PackageName = "CommonUI";
        ResourceName = "EventLockMainNode";
        _eventData = eventData;
	}
	
	public override void Dispose()
	{
		base.Dispose();
	}

	protected override void OnInit()
	{
		base.OnInit();
        var foodId = _eventData.conditionConfig.FoodId;
        var foodData = EducationUI.EducationNode.Instance.mainData.getFoodUIData(foodId);
        _mainNode.mainNode.foodNode.iconNode.url = foodData.objectConfig.FullUrl;
        _mainNode.mainNode.foodNode.levelLabel.text = foodData.idString;
        // The list is kept in a field because itemRenderer indexes it. numItems is set last, once
        // the renderer and the data are both in place.
        _chefDatas = EducationUI.EducationNode.Instance.mainData.getEventChefDatas(3);
        _mainNode.mainNode.list.itemRenderer = itemRenderer;
        _mainNode.mainNode.list.onClickItem.Add(onclickItemEvent);
        _mainNode.mainNode.list.numItems = _chefDatas.Count;
	}

    private void itemRenderer(int index, FairyGUI.GObject obj)
    {
        var chef = _chefDatas[index];
        var node = obj as CommonUI.EventLockChefCellNode;
        node.reloadData(chef);
    }

    private void onclickItemEvent(FairyGUI.EventContext content)
    {
        var node = content.data as CommonUI.EventLockChefCellNode;
        if (node.chefData != null)
        {
            var window = new GastronomeWindow(node.chefData);
            SingletonData<PopupManager>.Instance.ShowWindow(window);
        }
    }
}
