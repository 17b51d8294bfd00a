/*
 * Component that exposes its second child as a text field and leaves child 0 without one. The
 * index must match the package's child order, or the cast to GTextField throws.
 */
namespace BoostUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class GemDescNode : GComponent
    {
        public const string URL = "ui://i66vpns0nb9a4t";
        
        public GTextField gemLabel;
        
        public static GemDescNode CreateInstance()
        {
            return ((GemDescNode)(UIPackage.CreateObject("BoostUI", "GemDescNode")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.gemLabel = ((GTextField)(this.GetChildAt(1)));
        }
    }
}
