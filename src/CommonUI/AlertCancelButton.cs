/*
 * Button from the CommonUI package that adds one typed field, the background image at child 0,
 * filled in after the base build.
 */
using FairyGUI;

namespace CommonUI
{
    public class AlertCancelButton : GButton
    {
        public GImage background;
        public const string URL = "ui://qplaitbvm3bp1c";

        public AlertCancelButton()
        {
        }
        
        public static AlertCancelButton CreateInstance()
        {
            return (AlertCancelButton)UIPackage.CreateObject("CommonUI", "AlertCancelButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            // This field is only set after base.ConstructFromXML has run; before that it is null.
            background = (GImage)GetChildAt(0);
        }
    }
}
