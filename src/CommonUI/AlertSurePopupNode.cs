/*
 * Single-button CommonUI popup that exposes a background label, rich-text content, a confirm
 * button and a group, taken from children 0 to 3 once the base class has built them.
 */
using FairyGUI;

namespace CommonUI
{
    public class AlertSurePopupNode : GComponent
    {
        public GLabel background;
        public GRichTextField contentLabel;
        public AlertConfirmButton confirmButton;
        public GGroup mainGruop;
        public const string URL = "ui://qplaitbvf4hwtago";

        public AlertSurePopupNode()
        {
        }
        
        public static AlertSurePopupNode CreateInstance()
        {
            return (AlertSurePopupNode)UIPackage.CreateObject("CommonUI", "AlertSurePopupNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            background = (GLabel)GetChildAt(0);
            contentLabel = (GRichTextField)GetChildAt(1);
            // AlertConfirmButton must be registered for this nested item before creation, or this
            // cast throws.
            confirmButton = (AlertConfirmButton)GetChildAt(2);
            mainGruop = (GGroup)GetChildAt(3);
        }
    }
}
