/*
 * Typed cell from the CollectUI package that exposes two text fields, the title and the
 * description, taken from children 3 and 4 after the base class builds the layout.
 */
using FairyGUI;

namespace CollectUI
{
    public class CollectAwardsCellNode1 : GComponent
    {
        public GTextField titleLabel;
        public GTextField descLabel;
        public const string URL = "ui://ahxreagfdsuqb";

        public CollectAwardsCellNode1()
        {
        }
        
        public static CollectAwardsCellNode1 CreateInstance()
        {
            return (CollectAwardsCellNode1)UIPackage.CreateObject("CollectUI", "CollectAwardsCellNode1");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            // Children 0 to 2 are not bound.
            titleLabel = (GTextField)GetChildAt(3);
            descLabel = (GTextField)GetChildAt(4);
        }
    }
}
