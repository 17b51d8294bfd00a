/*
 * Wraps a component whose only bound child is a text field. NewspaperNode holds one of these as
 * contentLabel.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace NewspaperUI
{
    public class NewspaperContentLabel : GComponent
    {
        public GTextField contentLabel;


        public const string URL = "ui://oealh1x2dsuqtadix2";

        public static NewspaperContentLabel CreateInstance()
        {
            return (NewspaperContentLabel)UIPackage.CreateObject("NewspaperUI", "NewspaperContentLabel");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Index 0 must be a text field; any other type makes the cast throw
            // InvalidCastException.
            contentLabel = (GTextField)GetChildAt(0);
        }
    }
}
