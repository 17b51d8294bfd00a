/*
 * Button subclass that exposes its first child as an image field. The cast in ConstructFromXML
 * throws if the package places anything other than a GImage at index 0.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class CloseButton : GButton
    {
        public const string URL = "ui://1urp4ybglb8ha66";
        
        public GImage closeIcon;
        
        public static CloseButton CreateInstance()
        {
            return ((CloseButton)(UIPackage.CreateObject("ButtonUI", "CloseButton")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.closeIcon = ((GImage)(this.GetChildAt(0)));
        }
    }
}
