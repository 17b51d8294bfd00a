/*
 * Component that exposes its second child as a text field and leaves child 0 unbound.
 * BoostMainNode holds four instances of it, each with its own titleLabel.
 */
namespace BoostUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class TitleDescNode : GComponent
    {
        public const string URL = "ui://i66vpns0nb9a4u";
        
        public GTextField titleLabel;
        
        public static TitleDescNode CreateInstance()
        {
            return ((TitleDescNode)(UIPackage.CreateObject("BoostUI", "TitleDescNode")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.titleLabel = ((GTextField)(this.GetChildAt(1)));
        }
    }
}
