/*
 * Thin CollectUI component whose only addition is a typed reference to the list at child 0, set in
 * ConstructFromXML after the base build.
 */
using FairyGUI;

namespace CollectUI
{
    public class CollectCommonListNode : GComponent
    {
        public GList list;
        public const string URL = "ui://ahxreagfwj3v8";

        public CollectCommonListNode()
        {
        }
        
        public static CollectCommonListNode CreateInstance()
        {
            return (CollectCommonListNode)UIPackage.CreateObject("CollectUI", "CollectCommonListNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            // This cast throws if the first child is not a list.
            list = (GList)GetChildAt(0);
        }
    }
}
