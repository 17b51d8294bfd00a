/*
 * Outer CommonUI alert whose one binding is its first child, cast to AlertContentNode, which holds
 * the alert controls.
 */
using FairyGUI;

namespace CommonUI
{
    public class AlertNode : GComponent
    {
        public AlertContentNode contentNode;
        public const string URL = "ui://qplaitbvg7oo0";

        public AlertNode()
        {
        }
        
        public static AlertNode CreateInstance()
        {
            return (AlertNode)UIPackage.CreateObject("CommonUI", "AlertNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            // This cast throws if AlertContentNode is not registered beforehand.
            contentNode = (AlertContentNode)GetChildAt(0);
        }
    }
}
