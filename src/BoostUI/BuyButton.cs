/*
 * Button subclass that keeps its first controller and five children as fields. CreateInstance
 * builds it by package and item name, and it is only a BuyButton once BoostUIBinder.BindAll has
 * registered its URL.
 */
namespace BoostUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class BuyButton : GButton
    {
        public const string URL = "ui://i66vpns0kp1z4m";
        
        public Controller status;
        
        public GLoader bg;
        
        public GTextField titleLabel;
        
        public GTextField tipsLabel;
        
        public GTextField titleLabel2;
        
        public GGraph saNode;
        
        public static BuyButton CreateInstance()
        {
            return ((BuyButton)(UIPackage.CreateObject("BoostUI", "BuyButton")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            // The controller is taken by position, not by name, so adding another controller
            // before it in the package would bind the wrong one.
            this.status = this.GetControllerAt(0);
            this.bg = ((GLoader)(this.GetChildAt(0)));
            this.titleLabel = ((GTextField)(this.GetChildAt(1)));
            this.tipsLabel = ((GTextField)(this.GetChildAt(2)));
            this.titleLabel2 = ((GTextField)(this.GetChildAt(3)));
            this.saNode = ((GGraph)(this.GetChildAt(4)));
        }
    }
}
