/*
 * Progress bar subclass that keeps its child at index 0 as an image field once its children exist.
 * CreateInstance builds it by package and item name and casts the result, which needs
 * AdUpgradeFoodUIBinder.BindAll to have run.
 */
namespace AdUpgradeFoodUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class AttributeBarBgNode : GProgressBar
    {
        public const string URL = "ui://6ea54po9l5xza";
        
        public GImage bg;
        
        public static AttributeBarBgNode CreateInstance()
        {
            return ((AttributeBarBgNode)(UIPackage.CreateObject("AdUpgradeFoodUI", "AttributeBarBgNode")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.bg = ((GImage)(this.GetChildAt(0)));
        }
    }
}
