/*
 * Event alert window from CommonUI that binds a full-screen close button, the EventAlertNode body,
 * a city icon, a close button and its first transition. All of them are fetched after the base
 * build.
 */
using FairyGUI;

namespace CommonUI
{
    public class EventAlertMainNode : GComponent
    {
        public GButton fullScreenCloseButton;
        public EventAlertNode mainNode;
        public CityIconNode cityIconNode;
        public GButton closeButton;
        public Transition showInAni;
        public const string URL = "ui://qplaitbvozg7tahe";

        public EventAlertMainNode()
        {
        }
        
        public static EventAlertMainNode CreateInstance()
        {
            return (EventAlertMainNode)UIPackage.CreateObject("CommonUI", "EventAlertMainNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            fullScreenCloseButton = (GButton)GetChildAt(0);
            mainNode = (EventAlertNode)GetChildAt(1);
            cityIconNode = (CityIconNode)GetChildAt(2);
            closeButton = (GButton)GetChildAt(3);
            // showInAni is only stored here; callers are the ones who play it.
            showInAni = GetTransitionAt(0);
        }
    }
}
