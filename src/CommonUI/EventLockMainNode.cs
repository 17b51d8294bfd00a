/*
 * Event lock window from CommonUI that binds a full-screen close button, the EventLockNode body
 * and a close button from children 0 to 2.
 */
using FairyGUI;

namespace CommonUI
{
    public class EventLockMainNode : GComponent
    {
        public GButton fullScreenCloseButton;
        public EventLockNode mainNode;
        public GButton closeButton;
        public const string URL = "ui://qplaitbvr1cetadiwa";

        public EventLockMainNode()
        {
        }
        
        public static EventLockMainNode CreateInstance()
        {
            return (EventLockMainNode)UIPackage.CreateObject("CommonUI", "EventLockMainNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            fullScreenCloseButton = (GButton)GetChildAt(0);
            // This cast succeeds only if EventLockNode is registered before creation.
            mainNode = (EventLockNode)GetChildAt(1);
            closeButton = (GButton)GetChildAt(2);
        }
    }
}
