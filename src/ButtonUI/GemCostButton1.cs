/*
 * Same bindings as GemCostButton under a different URL: the first controller, the image at child 0
 * and the group at child 3, with children 1 and 2 unbound. The cast in CreateInstance needs
 * ButtonUIBinder to have registered this URL.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class GemCostButton1 : GButton
    {
        public const string URL = "ui://1urp4ybgkpoytadivx";
        
        public Controller countColorStatus;
        
        public GImage bg;
        
        public GGroup countGroup;
        
        public static GemCostButton1 CreateInstance()
        {
            return ((GemCostButton1)(UIPackage.CreateObject("ButtonUI", "GemCostButton1")));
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
