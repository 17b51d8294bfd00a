/*
 * Button subclass that stores its first child as an image field after base construction.
 * CreateInstance casts the created object, so ButtonUIBinder.BindAll must have registered this URL
 * first.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class OrangeButton1 : GButton
    {
        public const string URL = "ui://1urp4ybgl6xwtadiv6";
        
        public GImage bg;
        
        public static OrangeButton1 CreateInstance()
        {
            return ((OrangeButton1)(UIPackage.CreateObject("ButtonUI", "OrangeButton1")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.bg = ((GImage)(this.GetChildAt(0)));
        }
    }
}
