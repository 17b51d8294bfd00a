/*
 * Loading screen container that binds a nested LoadingBgNode, a graph and an image by position,
 * once the base constructor has built them.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace LoadingCommonUI
{
    public class LoadingCommonNode : GComponent
    {
        public LoadingBgNode bg;
        public GGraph entranceGraph;
        public GImage door;
        public const string URL = "ui://wo6ic6siirdrz";

        public LoadingCommonNode()
        {
        }

        public static LoadingCommonNode CreateInstance()
        {
            return (LoadingCommonNode)UIPackage.CreateObject("LoadingCommonUI", "LoadingCommonNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // LoadingCommonUIBinder must have registered LoadingBgNode beforehand, or this cast
            // throws.
            bg = (LoadingBgNode)GetChildAt(0);
            entranceGraph = (GGraph)GetChildAt(1);
            door = (GImage)GetChildAt(2);
        }
    }
}
