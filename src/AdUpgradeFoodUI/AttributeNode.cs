/*
 * Label subclass that exposes its bar and group children by display-list index. The bar cast only
 * succeeds when AttributeBarBgNode is registered for its URL, as AdUpgradeFoodUIBinder.BindAll
 * does.
 */
namespace AdUpgradeFoodUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class AttributeNode : GLabel
    {
        public const string URL = "ui://6ea54po9l5xz8";
        
        public AttributeBarBgNode bar;
        
        public GGroup popularityGroup;
        
        public static AttributeNode CreateInstance()
        {
            return ((AttributeNode)(UIPackage.CreateObject("AdUpgradeFoodUI", "AttributeNode")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            // Child 0 gets no field, and any reordering of children in the package shifts these
            // bindings.
            this.bar = ((AttributeBarBgNode)(this.GetChildAt(1)));
            this.popularityGroup = ((GGroup)(this.GetChildAt(2)));
        }
    }
}
