/*
 * Event insert window from CommonUI that binds a full-screen close button, the EventInsertNode
 * body and a close button from children 0 to 2.
 */
using FairyGUI;

namespace CommonUI
{
    public class EventInsertMainNode : GComponent
    {
        public GButton fullScreenCloseButton;
        public EventInsertNode mainNode;
        public GButton closeButton;
        public const string URL = "ui://qplaitbvozg7tahl";

        public EventInsertMainNode()
        {
        }
        
        public static EventInsertMainNode CreateInstance()
        {
            return (EventInsertMainNode)UIPackage.CreateObject("CommonUI", "EventInsertMainNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            fullScreenCloseButton = (GButton)GetChildAt(0);
            // EventInsertNode must be registered for this nested item before creation, or this
            // cast throws.
            mainNode = (EventInsertNode)GetChildAt(1);
            closeButton = (GButton)GetChildAt(2);
        }
    }
}
