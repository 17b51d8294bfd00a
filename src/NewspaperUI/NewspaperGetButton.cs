/*
 * Button subclass that keeps the base GButton behaviour and adds typed access to a loader and a
 * text child.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace NewspaperUI
{
    public class NewspaperGetButton : GButton
    {
        public GLoader bg;
        public GTextField titleLabel1;


        public const string URL = "ui://oealh1x2bfpqtadix1";

        public static NewspaperGetButton CreateInstance()
        {
            return (NewspaperGetButton)UIPackage.CreateObject("NewspaperUI", "NewspaperGetButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The base GButton setup runs first and creates the children.
            base.ConstructFromXML(xml);

            // The loader is at index 0 and the text at index 1. A type mismatch at either index
            // throws at construction.
            bg = (GLoader)GetChildAt(0);
            titleLabel1 = (GTextField)GetChildAt(1);
        }
    }
}
