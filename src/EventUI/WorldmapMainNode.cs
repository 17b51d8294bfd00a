/*
 * Assembles the event world map: a zoomable map, one CityNode marker per event laid over it, and
 * the city list. reloadView matches each event to a marker child and a map anchor by its id, then
 * positions the markers and fills the list. Whenever the map moves or scales it calls
 * reloadCityNodeXY, which moves every marker onto its anchor and scales it with the zoom.
 * runEventMoveAction animates the map so a chosen event's anchor ends at a fixed screen point with
 * the map zoomed to 3.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace EventUI{
public class WorldmapMainNode : GComponent {
    public EventWindow Window;
	public GGraph						bg;
	public GImage						bg1;
	public WorldmapNode					cityMapNode;
	public CityListNode					listNode;
	public GImage						shadowBg;
	public GLabel						titleNode;
	public GButton						closeButton;
	public CityNode						cityNodeEvent3;
	public CityNode						cityNodeEvent4;
	public CityNode						cityNodeEvent2;
	public CityNode						cityNodeEvent1;
	public CityNode						cityNodeEvent0;
	public CityNode						cityNodeEvent5;

	public const string URL = "ui://4sig3o4pozg7e";
    /// <summary>
    /// Marker and anchor names are built from the event id, so event id 3 uses "cityNodeEvent3" and
    /// "contrastEvent3".
    /// </summary>
    private const string CityNodeName = "cityNodeEvent{0}";
    private const string ContrastEventName = "contrastEvent{0}";
    private float minScale = 1f;
    private float maxScale = 2f;
    /// <summary>
    /// Markers registered by reloadView; each reloadView call appends to this list.
    /// </summary>
    private List<CityNode> _list = new List<CityNode>();

	public WorldmapMainNode()
	{
	}
	
	public override void ConstructFromResource()
	{
		base.ConstructFromResource();
		awake();
	}
	
	public override void Dispose()
	{
		onGObjectDestroy();
		base.Dispose();
	}

	private void awake()
	{
        // Gives the map node its back-reference and gesture setup once the children exist.
        cityMapNode.mapNode.onInit(this);
	}

	private void onGObjectDestroy()
	{
        _list = null;
	}

    public void reloadView(EventData[] eventDatas, EventWindow window){
        Window = window;
        listNode.Window = window;
        for (int i = 0; i < eventDatas.Length; i++)
        {
            EventData eventData = eventDatas[i];
            CityNode cityNode = this.GetChild(string.Format(CityNodeName,eventData.id)) as CityNode;
            GObject xyNode = cityMapNode.mapNode.GetChild(string.Format(ContrastEventName,eventData.id));
            // Removing before adding keeps one click subscription when reloadView runs again.
            cityNode.onClick.Remove(CityTouchNode);
            cityNode.onClick.Add(CityTouchNode);
            cityNode.reloadView(eventData);
            cityNode.xyNode = xyNode;
            cityNode.worldmapMainNode = this;
            _list.Add(cityNode);
        }
        // Markers are positioned only after every one has its xyNode, then the list is filled from
        // the same array.
        reloadCityNodeXY();
        listNode.reloadView(eventDatas);
    }

    public CityNode GetCityNode(int eventId){
        // Returns null when no registered marker has that event id.
        CityNode result = _list.Find(x => x.eventData.id == eventId);
        return result;
    }

    private void CityTouchNode(EventContext context){
        CityNode node = context.sender as CityNode;
        node.popupEventAlertWindow();
    }

    public void reloadCityNodeXY(){
        float scale = minScale;
        if(cityMapNode.mapNode != null){
            // Marker scale follows map zoom, remapped into 1 to 2: map scaleX 4 gives scaleRate 1
            // and a marker scale of 2.
            scale = cityMapNode.mapNode.scaleRate * (maxScale-minScale) + minScale;
        }
        foreach (CityNode cityNode in _list)
        {
            // Each marker is moved from its anchor's parent space into its own parent's space, so
            // it sits on the anchor whatever the map's pan and zoom.
            cityNode.xy = cityNode.xyNode.parent.TransformPoint(cityNode.xyNode.xy,cityNode.parent);
            cityNode.scale = new Vector2(scale,scale);
        }
        InvalidateBatchingState();
    }

    public void runEventMoveAction(EventData eventData, GTweenCallback callback){
        int i = _list.FindIndex(x => x.eventData == eventData);
        // An event with no marker does not move the map; the callback is still invoked.
        if(IntConvert.isNotFound(i)){
            if(callback != null){
                callback();
            }
            return ;
        }
        CityNode node = _list[i];
        GObject xyNode = node.xyNode;
        // Gestures are disabled through the counter so the user cannot pan or pinch during the
        // animation.
        cityMapNode.mapNode.setEnableGesture(false);
        Vector2 grootWH = Global.Instance.GRootWH;
        // Target point: half the screen width across and a third of the screen height down,
        // converted into this node's space.
        Vector2 showPoint = new Vector2(grootWH.x * 0.5f, grootWH.y * 0.33f);
        showPoint = GRoot.inst.TransformPoint(showPoint, this);
        // The mirror node stands in for the map during the tween. It starts at the map's scale,
        // pivots on the anchor and sits at the anchor's current position.
        cityMapNode.cityMapMirrorNode.scale = cityMapNode.mapNode.scale;
        cityMapNode.cityMapMirrorNode.SetPivot(xyNode.x / cityMapNode.mapNode.width,  xyNode.y / cityMapNode.mapNode.height, true);
        cityMapNode.cityMapMirrorNode.xy = cityMapNode.mapNode.TransformPoint(xyNode.xy,this);
        float distance = (showPoint - cityMapNode.cityMapMirrorNode.xy).magnitude;
        float playTime = 0.5f;
        // Distances of 12 units or less snap at once with zero duration.
        if(distance <= 12f){
            playTime = 0f;
        }
        Vector2 targetScale = new Vector2(3,3);
        cityMapNode.cityMapMirrorNode.TweenMove(showPoint,playTime);
        cityMapNode.cityMapMirrorNode.TweenScale(targetScale,playTime).OnUpdate((tweener)=>{
            // Each tween frame copies the mirror's scale to the map. It then places the map so
            // that its origin, offset by minus the anchor position through the mirror and
            // corrected for the pivot shift, keeps the anchor under the mirror.
            cityMapNode.mapNode.scale = cityMapNode.cityMapMirrorNode.scale;
            Vector2 faceNodeXY = xyNode.xy * -1f;
            faceNodeXY = cityMapNode.cityMapMirrorNode.TransformPoint(faceNodeXY,this);
            float x = faceNodeXY.x + cityMapNode.mapNode.pivotX * cityMapNode.mapNode.width * (cityMapNode.mapNode.scaleX-1f);
            float y = faceNodeXY.y + cityMapNode.mapNode.pivotY * cityMapNode.mapNode.height * (cityMapNode.mapNode.scaleY-1f);
            cityMapNode.mapNode.xy = new Vector2(x, y);
            cityMapNode.InvalidateBatchingState();
        }).OnComplete(callback);
    }

	public static WorldmapMainNode CreateInstance()
	{
		return (WorldmapMainNode)UIPackage.CreateObject("EventUI", "WorldmapMainNode");
	}

	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		base.ConstructFromXML(xml);

		bg = (GGraph)GetChildAt(0);
		bg1 = (GImage)GetChildAt(1);
		cityMapNode = (WorldmapNode)GetChildAt(2);
		listNode = (CityListNode)GetChildAt(3);
		shadowBg = (GImage)GetChildAt(4);
		titleNode = (GLabel)GetChildAt(5);
		closeButton = (GButton)GetChildAt(6);
		cityNodeEvent3 = (CityNode)GetChildAt(7);
		cityNodeEvent4 = (CityNode)GetChildAt(8);
		cityNodeEvent2 = (CityNode)GetChildAt(9);
		cityNodeEvent1 = (CityNode)GetChildAt(10);
		cityNodeEvent0 = (CityNode)GetChildAt(11);
		cityNodeEvent5 = (CityNode)GetChildAt(12);
	}
}
}
