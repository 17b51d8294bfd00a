/*
 * Component wrapper that binds the nested CityMapNode at child 0 and a graph at child 1, after the
 * base builds the layout.
 */
namespace EventUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class WorldmapNode: GComponent
	{
	public CityMapNode mapNode;
	public GGraph cityMapMirrorNode;
	public const string URL = "ui://4sig3o4pozg79";
	
	public static WorldmapNode CreateInstance()
	{
		return (WorldmapNode)UIPackage.CreateObject("EventUI", "WorldmapNode");
	}
	
	public override void ConstructFromXML(XML xml)
	{
		base.ConstructFromXML(xml);
		
			mapNode = (CityMapNode)GetChildAt(0);
			cityMapMirrorNode = (GGraph)GetChildAt(1);
		}
	}
}
