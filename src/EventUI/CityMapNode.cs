/*
 * Makes the world map pannable and zoomable. Swipe and pinch gestures are hosted on the owner's
 * cityMapNode, and both move and scale this component. onInit wires the gestures and sets the zoom
 * range to 1 to 4. Each scale change recomputes the clamped swipe bounds, and each position or
 * scale change asks WorldmapMainNode to re-place the city markers laid over the map. A counter
 * lets several callers disable gestures at once; they come back only when every disable has been
 * matched by an enable.
 */
using FairyGUI;
using UnityEngine;

namespace EventUI{
public class CityMapNode : GComponent {
	public GImage						worldMap;
	public CityNode						contrastEvent3;
	public CityNode						contrastEvent5;
	public CityNode						contrastEvent4;
	public CityNode						contrastEvent2;
	public CityNode						contrastEvent1;
	public CityNode						contrastEvent0;

	public const string URL = "ui://4sig3o4pozg7a";
    private float minScale = 1f;
    private float maxScale = 2f;
    private WorldmapMainNode _worldmapMainNode;
    private WorldMapPinchGesture _pinchGesture;
    private Vector2 _touchPoint;
    private Vector2 _touchScale;
    private SwipeGesture _swipeGesture;
    /// <summary>
    /// Swipe bounds are written only by HandleScaleChanged; until then they keep their zero
    /// defaults.
    /// </summary>
    private float _swipeMinx;
    private float _swipeMaxx;
    private float _swipeMiny;
    private float _swipeMaxy;
    /// <summary>
    /// Counts outstanding disable requests; gestures are on only while this is 0 or below.
    /// </summary>
    private int _disableTouchEnableCount;

	public CityMapNode()
	{
	}

    public int disableTouchEnableCount{
        get{
            return _disableTouchEnableCount;
        }
        set{
            // Repeating the same value changes nothing, so gestures are not toggled again.
            if( _disableTouchEnableCount == value){
                return;
            }
            _disableTouchEnableCount = value;
            bool enable = _disableTouchEnableCount <= 0;
            _pinchGesture.Enable(enable);
            _swipeGesture.Enable(enable);
        }
    }

    public float scaleRate{
        get{
            // Normalised zoom: with the onInit range of 1 to 4, a scaleX of 2.5 gives (2.5 - 1) /
            // 3 = 0.5.
            return (this.scaleX - minScale) / (maxScale - minScale);
        }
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
	}

    public void onInit(WorldmapMainNode worldmapMainNode){
        _worldmapMainNode = worldmapMainNode;
        // Multi-touch is needed for the two-finger pinch, and is turned off again in
        // onGObjectDestroy.
        Input.multiTouchEnabled = true;
        minScale = 1f;
        maxScale = 4f;
        _pinchGesture = new WorldMapPinchGesture(_worldmapMainNode.cityMapNode);
        _pinchGesture.onAction.Add(OnPinch);
        _pinchGesture.onBegin.Add(OnPinchBegin);
        _swipeGesture = new SwipeGesture(_worldmapMainNode.cityMapNode);
        _swipeGesture.onMove.Add(OnSwipeMove);
        _swipeGesture.onEnd.Add(OnSwipeEnd);
    }

	private void onGObjectDestroy()
	{
        _pinchGesture.Dispose();
        _pinchGesture = null;
        _swipeGesture.Dispose();
        _swipeGesture = null;
        Input.multiTouchEnabled = false;
	}

    void OnPinchBegin(EventContext context)
    {
        WorldMapPinchGesture pinch = (WorldMapPinchGesture)context.sender;
        Vector2 p1 = pinch.p1;
        Vector2 p2 = pinch.p2;
        // Records the pinch midpoint in parent coordinates and the scale at the start, which
        // OnPinch uses as its fixed point and step size.
        this._touchPoint = _pinchGesture.host.TransformPoint((p1 + p2) * 0.5f, this.parent);
        this._touchScale = this.scale;
    }

    void OnPinch(EventContext context)
    {
        Vector2 oldPoint = this._touchPoint;
        // The fixed point is converted into map-local space before scaling, so it can be mapped
        // back afterwards to measure how far it drifted.
        Vector2 p = _pinchGesture.host.TransformPoint(oldPoint, this);
       
        WorldMapPinchGesture pinch = (WorldMapPinchGesture)context.sender;
        // The step is the starting scale times the gesture delta, clamped to the zoom range: from
        // a start scale of 2 with delta 0.1, scaleX 2 becomes 2.2.
        float scaleX = Mathf.Clamp((this.scaleX + this._touchScale.x * pinch.delta), this.minScale, this.maxScale);
        float scaleY = Mathf.Clamp((this.scaleY + this._touchScale.y * pinch.delta), this.minScale, this.maxScale);
        this.scale = new Vector2(scaleX, scaleY);

        Vector2 p2 = this.TransformPoint(p, _pinchGesture.host);

        Vector2 offset1 = _pinchGesture.host.TransformPoint(oldPoint, this.parent);
        Vector2 offset2 = _pinchGesture.host.TransformPoint(p2, this.parent);

        // Shifting by the drift between the point's old and new parent positions keeps the spot
        // under the fingers in place while the map scales.
        this.xy = this.xy+offset1 - offset2;
    }

    void OnSwipeMove(EventContext context)
    {
        SwipeGesture swipe = (SwipeGesture)context.sender;
        // Position is clamped to the bounds derived in HandleScaleChanged; OnSwipeEnd applies the
        // same final step.
        float x = Mathf.Clamp((this.x + swipe.delta.x), _swipeMinx, _swipeMaxx);
        float y = Mathf.Clamp((this.y + swipe.delta.y), _swipeMiny, _swipeMaxy);
        this.xy = new Vector2(x, y);
    }
    
    void OnSwipeEnd(EventContext context)
    {
        SwipeGesture swipe = (SwipeGesture)context.sender;
        float x = Mathf.Clamp((this.x + swipe.delta.x), _swipeMinx, _swipeMaxx);
        float y = Mathf.Clamp((this.y + swipe.delta.y), _swipeMiny, _swipeMaxy);
        this.xy = new Vector2(x, y);
    }

    protected override void HandlePositionChanged()
    {
        base.HandlePositionChanged();
        // Position can change before onInit has run, when there are no markers to move yet.
        if(_worldmapMainNode == null){
            return;
        }
        _worldmapMainNode.reloadCityNodeXY();
    }

    protected override void HandleScaleChanged()
    {
        base.HandleScaleChanged();
        if(this.parent == null){
            return;
        }
        if(_worldmapMainNode == null){
            return;
        }
        GRoot grootNode = GRoot.inst;
        float width = actualWidth;
        float height = actualHeight;
        // Transforms the map's actual size through the parent into GRoot coordinates, so it can be
        // compared with the screen size.
        Vector2 globalStart = this.parent.TransformPoint(Vector2.zero,grootNode);
        Vector2 globalMax = this.parent.TransformPoint(new Vector2(width,height),grootNode);

        float globalWidth = Mathf.Abs(globalMax.x - globalStart.x);
        float globalHeight = Mathf.Abs(globalMax.y - globalStart.y);

        float globalSwipeWidth = grootNode.width;
        float globalSwipeHeight = grootNode.height;
        // Horizontally, the range runs from sx, where the right edge meets the screen's right
        // edge, to 0.
        float sx = -1f *(globalWidth - globalSwipeWidth);

        float sy = 0f;
        float my = 0f;
        // A map shorter than the screen may slide between the top (0) and screen height minus map
        // height. A taller one ranges from minus the overflow up to 0.
        if( globalHeight <= globalSwipeHeight){
            sy = 0f;
            my = globalSwipeHeight - globalHeight;
        }else{
            sy = -1f * (globalHeight - globalSwipeHeight);
            my = 0f;
        }
        // Both candidate corners are mapped back into parent space, then ordered per axis with Min
        // and Max below.
        Vector2 xy = grootNode.TransformPoint(new Vector2(sx,sy),this.parent);
        Vector2 mxy = grootNode.TransformPoint(new Vector2(0f,my),this.parent);
        // If the transform gave NaN, the method leaves early and the previous bounds are kept.
        if(float.IsNaN(xy.x) || float.IsNaN(mxy.x)){
            return;
        }
        // Scaling about a pivot shifts the visual origin by pivot times size times (scale - 1):
        // pivotX 0.5, width 1000, scaleX 2 gives 500.
        float addPX = this.pivotX * this.width * (this.scaleX-1f);
        float addPY = this.pivotY * this.height * (this.scaleY-1f);
        // Adds slack beyond the edges: 20% of the actual width horizontally and 40% of the actual
        // height vertically, on each side.
        float addW = width * 0.2f;
        float addH = height * 0.4f;
        _swipeMinx = Mathf.Min(xy.x,mxy.x) + addPX - addW;
        _swipeMiny = Mathf.Min(xy.y,mxy.y) + addPY - addH;
        _swipeMaxx = Mathf.Max(xy.x,mxy.x) + addPX + addW;
        _swipeMaxy = Mathf.Max(xy.y,mxy.y) + addPY + addH;

        _worldmapMainNode.reloadCityNodeXY();
    }
    
    public void setEnableGesture(bool enable){
        // Each enable must pair with an earlier disable: two disables followed by one enable leave
        // the count at 1, so gestures stay off.
        if(enable){
            disableTouchEnableCount--;
        }else{
            disableTouchEnableCount++;
        }
    }


	public static CityMapNode CreateInstance()
	{
		return (CityMapNode)UIPackage.CreateObject("EventUI", "CityMapNode");
	}

	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		base.ConstructFromXML(xml);

		worldMap = (GImage)GetChildAt(0);
		contrastEvent3 = (CityNode)GetChildAt(1);
		contrastEvent5 = (CityNode)GetChildAt(2);
		contrastEvent4 = (CityNode)GetChildAt(3);
		contrastEvent2 = (CityNode)GetChildAt(4);
		contrastEvent1 = (CityNode)GetChildAt(5);
		contrastEvent0 = (CityNode)GetChildAt(6);
	}
}
}
