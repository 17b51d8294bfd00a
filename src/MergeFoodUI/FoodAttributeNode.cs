/*
 * Label subclass that binds a nested MergeFoodBarBgNode progress bar and a group after the label
 * base class has finished construction.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace MergeFoodUI
{
    public class FoodAttributeNode : GLabel
    {
        public MergeFoodBarBgNode bar;
        public GGroup popularityGroup;
        public const string URL = "ui://i3j9afomk91g5";

        public FoodAttributeNode()
        {
        }

        public static FoodAttributeNode CreateInstance()
        {
            return (FoodAttributeNode)UIPackage.CreateObject("MergeFoodUI", "FoodAttributeNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Child 0 is not bound; the bar must be child 1 and must have been created as a
            // MergeFoodBarBgNode.
            bar = (MergeFoodBarBgNode)GetChildAt(1);
            popularityGroup = (GGroup)GetChildAt(2);
        }
    }
}
