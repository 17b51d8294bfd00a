/*
 * Component that binds its first child as a text field when built. CreateInstance creates it from
 * the BoostUI package and relies on BoostUIBinder having registered the URL for the cast to
 * succeed.
 */
namespace BoostUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class BoostDescNode : GComponent
    {
        public const string URL = "ui://i66vpns0kp1z4h";
        
        public GTextField descLabel;
        
        public static BoostDescNode CreateInstance()
        {
            return ((BoostDescNode)(UIPackage.CreateObject("BoostUI", "BoostDescNode")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.descLabel = ((GTextField)(this.GetChildAt(0)));
        }
    }
}
