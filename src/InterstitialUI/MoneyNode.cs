/*
 * Small wrapper that binds an icon image and a title text field, the first two children, after
 * base construction.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace InterstitialUI
{
    public class MoneyNode : GComponent
    {
        public GImage iconNode;
        public GTextField titleLabel;
        public const string URL = "ui://68qdzcxgtxbta";

        public MoneyNode()
        {
        }

        public static MoneyNode CreateInstance()
        {
            return (MoneyNode)UIPackage.CreateObject("InterstitialUI", "MoneyNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            iconNode = (GImage)GetChildAt(0);
            // The cast throws if the layout places anything other than a GTextField second.
            titleLabel = (GTextField)GetChildAt(1);
        }
    }
}
