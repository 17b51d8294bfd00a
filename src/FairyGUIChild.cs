using FairyGUI;
using UnityEngine;

public static class FairyGUIChild
{
    public static void removeFromParent(this GObject obj, bool dispose)
    {
        obj.RemoveFromParent();
        if (dispose)
        {
            obj.Dispose();
        }
    }

    /// <summary>
    /// The object's rectangle in its parent's coordinates, the space its xy is in.
    /// </summary>
    public static Rect getArea(this GObject obj)
    {
        float anchor = obj.pivotAsAnchor ? 1 : 0;
        return new Rect(obj.x - obj.pivotX * obj.actualWidth * anchor, obj.y - obj.pivotY * obj.actualHeight * anchor,
            obj.actualWidth, obj.actualHeight);
    }
}
