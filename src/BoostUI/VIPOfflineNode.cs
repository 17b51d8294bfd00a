/*
 * Component that binds an image and two text fields from children 1 to 3 and leaves child 0
 * without a field. VIPTimePropNode uses the same child layout, and BoostMainNode holds one
 * instance of each.
 */
namespace BoostUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class VIPOfflineNode : GComponent
    {
        public const string URL = "ui://i66vpns0nb9a4o";
        
        public GImage markBg;
        
        public GTextField title;
        
        public GTextField timeLabel;
        
        public static VIPOfflineNode CreateInstance()
        {
            return ((VIPOfflineNode)(UIPackage.CreateObject("BoostUI", "VIPOfflineNode")));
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
