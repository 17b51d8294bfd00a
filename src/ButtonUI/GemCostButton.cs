/*
 * Button subclass that binds its first controller, the image at child 0 and the group at child 3,
 * so children 1 and 2 get no field. GemCostButton1 and GemCostButton2 bind the same layout.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class GemCostButton : GButton
    {
        public const string URL = "ui://1urp4ybgrj3j4";
        
        public Controller countColorStatus;
        
        public GImage bg;
        
        public GGroup countGroup;
        
        public static GemCostButton CreateInstance()
        {
            return ((GemCostButton)(UIPackage.CreateObject("ButtonUI", "GemCostButton")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.countColorStatus = this.GetControllerAt(0);
            this.bg = ((GImage)(this.GetChildAt(0)));
            this.countGroup = ((GGroup)(this.GetChildAt(3)));
        }
    }
}
