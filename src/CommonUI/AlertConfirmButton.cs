/*
 * CommonUI button that exposes its first controller as status and its first child as the
 * background image, both resolved in ConstructFromXML.
 */
using FairyGUI;

namespace CommonUI
{
    public class AlertConfirmButton : GButton
    {
        public Controller status;
        public GImage bg;
        public const string URL = "ui://qplaitbvpfu211";

        public AlertConfirmButton()
        {
        }
        
        public static AlertConfirmButton CreateInstance()
        {
            return (AlertConfirmButton)UIPackage.CreateObject("CommonUI", "AlertConfirmButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            // Controller indexes and child indexes are separate lists, so both can be 0.
            status = GetControllerAt(0);
            bg = (GImage)GetChildAt(0);
        }
    }
}
