/*
 * Plain GComponent from CommonUI that exposes a background image at child 0 and a text field at
 * child 1 after the base build.
 */
using FairyGUI;

namespace CommonUI
{
    public class EventComingSoonBtnNode : GComponent
    {
        public GImage bg;
        public GTextField label1;
        public const string URL = "ui://qplaitbvjzdjtadiwx";

        public EventComingSoonBtnNode()
        {
        }
        
        public static EventComingSoonBtnNode CreateInstance()
        {
            return (EventComingSoonBtnNode)UIPackage.CreateObject("CommonUI", "EventComingSoonBtnNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            bg = (GImage)GetChildAt(0);
            // Either cast throws if the layout puts another type at that index.
            label1 = (GTextField)GetChildAt(1);
        }
    }
}
