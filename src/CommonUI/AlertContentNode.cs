/*
 * Alert body from CommonUI that exposes a status controller, a background label, a rich-text
 * content field, and confirm, cancel and close buttons. These are looked up by child index after
 * the base build.
 */
using FairyGUI;

namespace CommonUI
{
    public class AlertContentNode : GComponent
    {
        public Controller status;
        public GLabel background;
        public GRichTextField contentLabel;
        public AlertConfirmButton confirmButton;
        public AlertCancelButton cancelButton;
        public GButton closeButton;
        public const string URL = "ui://qplaitbvm5umta7d";

        public AlertContentNode()
        {
        }
        
        public static AlertContentNode CreateInstance()
        {
            return (AlertContentNode)UIPackage.CreateObject("CommonUI", "AlertContentNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            status = GetControllerAt(0);
            background = (GLabel)GetChildAt(0);
            contentLabel = (GRichTextField)GetChildAt(1);
            // The two typed casts succeed only when AlertConfirmButton and AlertCancelButton are
            // registered for those nested items before this node is created.
            confirmButton = (AlertConfirmButton)GetChildAt(2);
            cancelButton = (AlertCancelButton)GetChildAt(3);
            closeButton = (GButton)GetChildAt(4);
        }
    }
}
