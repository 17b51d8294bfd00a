/*
 * Exposes a single loader child as bg, resolved as the first child after base construction.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace LoadingCommonUI
{
    public class LoadingBgNode : GComponent
    {
        public GLoader bg;
        public const string URL = "ui://wo6ic6sipeaw10";

        public LoadingBgNode()
        {
        }

        public static LoadingBgNode CreateInstance()
        {
            return (LoadingBgNode)UIPackage.CreateObject("LoadingCommonUI", "LoadingBgNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Throws if child 0 is not a GLoader.
            bg = (GLoader)GetChildAt(0);
        }
    }
}
