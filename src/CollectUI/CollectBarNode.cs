/*
 * Progress bar from the CollectUI package. Beyond the GProgressBar behaviour it inherits, it
 * exposes its background image at child 0 and its gem icon at child 2.
 */
using FairyGUI;

namespace CollectUI
{
    public class CollectBarNode : GProgressBar
    {
        public GImage barBg;
        public GImage gemIcon;
        public const string URL = "ui://ahxreagfgabqj";

        public CollectBarNode()
        {
        }
        
        public static CollectBarNode CreateInstance()
        {
            return (CollectBarNode)UIPackage.CreateObject("CollectUI", "CollectBarNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            barBg = (GImage)GetChildAt(0);
            // Child 1 is not bound.
            gemIcon = (GImage)GetChildAt(2);
        }
    }
}
