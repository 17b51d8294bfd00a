/*
 * Button subclass with one bound child, the image at index 0. The explicit cast throws if the
 * package puts a different type there.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class OrangeButton2 : GButton
    {
        public const string URL = "ui://1urp4ybge86atadiwe";
        
        public GImage bg;
        
        public static OrangeButton2 CreateInstance()
        {
            return ((OrangeButton2)(UIPackage.CreateObject("ButtonUI", "OrangeButton2")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.bg = ((GImage)(this.GetChildAt(0)));
        }
    }
}
