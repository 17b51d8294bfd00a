/*
 * Small CollectUI component that exposes one text field, child 2 of its layout, as titleLabel
 * after construction.
 */
using FairyGUI;

namespace CollectUI
{
    public class CollectTitleNode : GComponent
    {
        public GTextField titleLabel;
        public const string URL = "ui://ahxreagfpvl92";

        public CollectTitleNode()
        {
        }
        
        public static CollectTitleNode CreateInstance()
        {
            return (CollectTitleNode)UIPackage.CreateObject("CollectUI", "CollectTitleNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            // Children 0 and 1 are not bound, and the cast throws if child 2 is not a text field.
            titleLabel = (GTextField)GetChildAt(2);
        }
    }
}
