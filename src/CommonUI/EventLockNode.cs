/*
 * CommonUI lock panel that exposes a background component, a title, four text labels, a
 * FoodUnlockNode2 and a list as fields, read by index after the base build.
 */
using FairyGUI;

namespace CommonUI
{
    public class EventLockNode : GComponent
    {
        public GComponent bgNode;
        public GTextField titleLabel;
        public GTextField label1;
        public GTextField label2;
        public GTextField label3;
        public FoodUnlockNode2 foodNode;
        public GTextField label4;
        public GList list;
        public const string URL = "ui://qplaitbvmuf3tadiwc";

        public EventLockNode()
        {
        }
        
        public static EventLockNode CreateInstance()
        {
            return (EventLockNode)UIPackage.CreateObject("CommonUI", "EventLockNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            bgNode = (GComponent)GetChildAt(0);
            // Children 1 and 5 are skipped, so from here on field order does not match index
            // order; for example, label3 is child 6, not 5.
            titleLabel = (GTextField)GetChildAt(2);
            label1 = (GTextField)GetChildAt(3);
            label2 = (GTextField)GetChildAt(4);
            label3 = (GTextField)GetChildAt(6);
            // FoodUnlockNode2 must be registered for this nested item, or the cast throws.
            foodNode = (FoodUnlockNode2)GetChildAt(7);
            label4 = (GTextField)GetChildAt(8);
            list = (GList)GetChildAt(9);
        }
    }
}
