/*
 * Wraps a component with one bound text field.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace NewspaperUI
{
    public class NextLevelNode : GComponent
    {
        public GTextField levelLabel;

        public const string URL = "ui://oealh1x2bfpqe";

        public static NextLevelNode CreateInstance()
        {
            return (NextLevelNode)UIPackage.CreateObject("NewspaperUI", "NextLevelNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The base call must run first so the child list exists.
            base.ConstructFromXML(xml);

            // Children 0 and 1 are left unbound, and the label is the third child. Reordering the
            // children changes which one is read here.
            levelLabel = (GTextField)GetChildAt(2);
        }
    }
}
