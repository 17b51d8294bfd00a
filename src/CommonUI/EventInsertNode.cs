/*
 * CommonUI content component that exposes two backgrounds, an icon loader, the title, description
 * and tap labels, and a list. They are read from children 0 to 6 in order after the base class
 * builds them.
 */
using FairyGUI;

namespace CommonUI
{
    public class EventInsertNode : GComponent
    {
        public GImage bg1;
        public GGraph bg2;
        public GLoader iconNode;
        public GTextField titleLabel;
        public GTextField descLabel;
        public GTextField tapLabel;
        public GList list;
        public const string URL = "ui://qplaitbvozg7taho";

        public EventInsertNode()
        {
        }
        
        public static EventInsertNode CreateInstance()
        {
            return (EventInsertNode)UIPackage.CreateObject("CommonUI", "EventInsertNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            bg1 = (GImage)GetChildAt(0);
            // bg2 is a graph while bg1 is an image, so swapping their order in the layout would
            // make the first cast throw.
            bg2 = (GGraph)GetChildAt(1);
            iconNode = (GLoader)GetChildAt(2);
            titleLabel = (GTextField)GetChildAt(3);
            descLabel = (GTextField)GetChildAt(4);
            tapLabel = (GTextField)GetChildAt(5);
            list = (GList)GetChildAt(6);
        }
    }
}
