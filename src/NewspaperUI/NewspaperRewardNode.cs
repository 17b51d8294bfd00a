/*
 * Typed wrapper for a reward display. It binds a controller, a background image, an icon loader
 * and a count text, all by position. NewspaperNode holds it as rewardNode.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace NewspaperUI
{
    public class NewspaperRewardNode : GComponent
    {
        public Controller status;
        public GImage bg;
        public GLoader iconNode;
        public GTextField countLabel;
        public const string URL = "ui://oealh1x2bfpqd";

        public static NewspaperRewardNode CreateInstance()
        {
            // The cast succeeds once NewspaperUIBinder.BindAll has registered this item.
            return (NewspaperRewardNode)UIPackage.CreateObject("NewspaperUI", "NewspaperRewardNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // The controller index is separate from the child indices that follow.
            status = GetControllerAt(0);
            bg = (GImage)GetChildAt(0);
            iconNode = (GLoader)GetChildAt(1);
            // Children 0 to 2 map, in order, to the image, the loader and the text field.
            countLabel = (GTextField)GetChildAt(2);
        }
    }
}
