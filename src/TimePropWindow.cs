/*
 * Lists the time props from educationData, one cell per config.
 */
using UnityEngine;
using FairyGUI;
using TimePropUI;

public class TimePropWindow : PopupWindow<TimePropMainNode>
{
    private BaseUISource _uiSource;

    private TimePropConfigs _timePropConfigs;
    private double _output;

    public TimePropWindow() : base()
    {
        _uiSource = new BaseUISource(true, new string[] { "TimePropUI" });
        AddUISource(_uiSource);
        PackageName = "TimePropUI";
        ResourceName = "TimePropMainNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        // Configs and the shared food output are read once here, so the list shows the values from
        // when the window opened. Each cell receives its config by index, and every cell gets the
        // same output.
        _timePropConfigs = educationData.getTimeProps();
        _output = educationData.getTimePropFoodOutput();
        _mainNode.mainNode.list.itemRenderer = itemRenderer;
        _mainNode.mainNode.list.numItems = _timePropConfigs.Config.Count;
    }

    private void itemRenderer(int index, GObject item)
    {
        TimePropCellNode cellNode = item as TimePropCellNode;
        cellNode.reloadView(_timePropConfigs.Config[index], _output);
    }

}
