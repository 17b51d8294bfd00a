/*
 * CommonUI button that exposes a status controller, a background loader and an extra text field;
 * the loader and text field come from children 0 and 1.
 */
using FairyGUI;

namespace CommonUI
{
    public class EventButton : GButton
    {
        public Controller status;
        public GLoader bg;
        public GTextField titleLabel1;
        public const string URL = "ui://qplaitbvozg7tahi";

        public EventButton()
        {
        }
        
        public static EventButton CreateInstance()
        {
            return (EventButton)UIPackage.CreateObject("CommonUI", "EventButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            status = GetControllerAt(0);
            bg = (GLoader)GetChildAt(0);
            // These fields are only set after the base call has built the children.
            titleLabel1 = (GTextField)GetChildAt(1);
        }
    }
}
