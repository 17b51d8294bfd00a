/*
 * Progress bar subclass that adds typed access to two image children; the base GProgressBar keeps
 * its own behaviour.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace PropUI
{
    public class ActionBarNode : GProgressBar
    {
        public GImage bg;
        public GImage cutLine;

        public const string URL = "ui://4f2p2pe0rj3j2";

        public static ActionBarNode CreateInstance()
        {
            return (ActionBarNode)UIPackage.CreateObject("PropUI", "ActionBarNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The base setup runs first and creates the children read below.
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
            // Index 1 is skipped, so cutLine is the third child.
            cutLine = (GImage)GetChildAt(2);
        }
    }
}
