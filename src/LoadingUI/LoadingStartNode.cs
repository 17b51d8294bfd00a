/*
 * Wrapper that exposes its first child, a GLoader, as bg after the component is built from package
 * data.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace LoadingUI
{
    public class LoadingStartNode : GComponent
    {
        public GLoader bg;
        public const string URL = "ui://qzw832simnj6x";

        public LoadingStartNode()
        {
        }

        public static LoadingStartNode CreateInstance()
        {
            return (LoadingStartNode)UIPackage.CreateObject("LoadingUI", "LoadingStartNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Throws if the first child is not a GLoader.
            bg = (GLoader)GetChildAt(0);
        }
    }
}
