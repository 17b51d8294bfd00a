/*
 * Same child layout as VIPOfflineNode: an image at index 1 and text fields at 2 and 3, with child
 * 0 unbound. The cast in CreateInstance needs BoostUIBinder to have registered this URL.
 */
namespace BoostUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class VIPTimePropNode : GComponent
    {
        public const string URL = "ui://i66vpns0nb9a4p";
        
        public GImage markBg;
        
        public GTextField title;
        
        public GTextField timeLabel;
        
        public static VIPTimePropNode CreateInstance()
        {
            return ((VIPTimePropNode)(UIPackage.CreateObject("BoostUI", "VIPTimePropNode")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.markBg = ((GImage)(this.GetChildAt(1)));
            this.title = ((GTextField)(this.GetChildAt(2)));
            this.timeLabel = ((GTextField)(this.GetChildAt(3)));
        }
    }
}
