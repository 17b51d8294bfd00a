/*
 * Binds the first controller, the image at child 0 and the group at child 3, as GemCostButton and
 * GemCostButton1 do. Each cast throws if the package's child at that index has another type.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class GemCostButton2 : GButton
    {
        public const string URL = "ui://1urp4ybgxl10tadiwf";
        
        public Controller countColorStatus;
        
        public GImage bg;
        
        public GGroup countGroup;
        
        public static GemCostButton2 CreateInstance()
        {
            return ((GemCostButton2)(UIPackage.CreateObject("ButtonUI", "GemCostButton2")));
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
