/*
 * Typed CollectUI cell that exposes three text fields from children 1 to 3 once the base call in
 * ConstructFromXML has created them; child 0 is not bound.
 */
using FairyGUI;

namespace CollectUI
{
    public class CollectAwardsCellNode2 : GComponent
    {
        public GTextField textLabel;
        public GTextField unlockLabel1;
        public GTextField unlockLabel2;
        public const string URL = "ui://ahxreagfdsuqc";

        public CollectAwardsCellNode2()
        {
        }
        
        public static CollectAwardsCellNode2 CreateInstance()
        {
            return (CollectAwardsCellNode2)UIPackage.CreateObject("CollectUI", "CollectAwardsCellNode2");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            // These lookups must come after the base call, because before it the component has no
            // children to index.
            textLabel = (GTextField)GetChildAt(1);
            unlockLabel1 = (GTextField)GetChildAt(2);
            unlockLabel2 = (GTextField)GetChildAt(3);
        }
    }
}
