/*
 * Typed wrapper for the NewspaperUI background component. ConstructFromXML binds nine image
 * children by position, three background images followed by six line images. NewspaperNode reaches
 * this class through its bg child.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace NewspaperUI
{
    public class NewspaperBgNode : GComponent
    {
        public GImage bg1;
        public GImage bg2;
        public GImage bg3;
        public GImage line1;
        public GImage line2;
        public GImage line3;
        public GImage line4;
        public GImage line5;
        public GImage line6;

        public const string URL = "ui://oealh1x2bfpqc";

        public static NewspaperBgNode CreateInstance()
        {
            // The cast holds only if NewspaperUIBinder.BindAll registered this item first.
            return (NewspaperBgNode)UIPackage.CreateObject("NewspaperUI", "NewspaperBgNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Children exist only after the base call builds them from the package data.
            base.ConstructFromXML(xml);

            // The indices follow child order exactly, 0 to 2 for bg1 to bg3 and 3 to 8 for line1
            // to line6. Reordering the children in the package shifts every later lookup.
            bg1 = (GImage)GetChildAt(0);
            bg2 = (GImage)GetChildAt(1);
            bg3 = (GImage)GetChildAt(2);
            line1 = (GImage)GetChildAt(3);
            line2 = (GImage)GetChildAt(4);
            line3 = (GImage)GetChildAt(5);
            line4 = (GImage)GetChildAt(6);
            line5 = (GImage)GetChildAt(7);
            line6 = (GImage)GetChildAt(8);
        }
    }
}
