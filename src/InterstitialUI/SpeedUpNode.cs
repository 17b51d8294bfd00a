/*
 * Exposes the second child, a text field, as countLabel; child 0 is present in the layout but not
 * referenced.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace InterstitialUI
{
    public class SpeedUpNode : GComponent
    {
        public GTextField countLabel;
        public const string URL = "ui://68qdzcxgtxbtb";

        public SpeedUpNode()
        {
        }

        public static SpeedUpNode CreateInstance()
        {
            return (SpeedUpNode)UIPackage.CreateObject("InterstitialUI", "SpeedUpNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The child lookups depend on the base call having created the children.
            base.ConstructFromXML(xml);

            countLabel = (GTextField)GetChildAt(1);
        }
    }
}
