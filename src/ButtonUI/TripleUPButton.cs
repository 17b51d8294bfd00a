/*
 * Typed wrapper for the ButtonUI TripleUPButton item. Once the base class has built the children
 * from package XML, ConstructFromXML stores the controller, background, count label and two
 * groups.
 */
using FairyGUI;

namespace ButtonUI
{
    public class TripleUPButton : GButton
    {
        public Controller countColorStatus;
        public GImage bg;
        public GTextField countLabel;
        public GGroup gemGroup;
        public GGroup titleGroup;
        public const string URL = "ui://1urp4ybgrj3jtadivj";

        public TripleUPButton()
        {
        }
        
        public static TripleUPButton CreateInstance()
        {
            return (TripleUPButton)UIPackage.CreateObject("ButtonUI", "TripleUPButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            // Children 1 and 2 are not bound. Each cast throws if the layout places a different
            // type at that index.
            countColorStatus = GetControllerAt(0);
            bg = (GImage)GetChildAt(0);
            countLabel = (GTextField)GetChildAt(3);
            gemGroup = (GGroup)GetChildAt(4);
            titleGroup = (GGroup)GetChildAt(5);
        }
    }
}
