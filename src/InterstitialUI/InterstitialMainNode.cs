/*
 * Outer container whose only bound child is the InterstitialNode at position 0, reached through
 * mainNode once construction completes.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace InterstitialUI
{
    public class InterstitialMainNode : GComponent
    {
        public InterstitialNode mainNode;
        public const string URL = "ui://68qdzcxgtxbtc";

        public InterstitialMainNode()
        {
        }

        public static InterstitialMainNode CreateInstance()
        {
            return (InterstitialMainNode)UIPackage.CreateObject("InterstitialUI", "InterstitialMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // The cast holds only if InterstitialUIBinder registered InterstitialNode before this
            // object was built.
            mainNode = (InterstitialNode)GetChildAt(0);
        }
    }
}
