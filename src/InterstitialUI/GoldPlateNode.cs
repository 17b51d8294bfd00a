/*
 * Exposes the third child, a text field, as countLabel after the base constructor has built the
 * display list.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace InterstitialUI
{
    public class GoldPlateNode : GComponent
    {
        public GTextField countLabel;
        public const string URL = "ui://68qdzcxgtxbt9";

        public GoldPlateNode()
        {
        }

        public static GoldPlateNode CreateInstance()
        {
            return (GoldPlateNode)UIPackage.CreateObject("InterstitialUI", "GoldPlateNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Children 0 and 1 are not bound here.
            countLabel = (GTextField)GetChildAt(2);
        }
    }
}
