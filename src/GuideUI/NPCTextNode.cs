/*
 * Text panel that binds one controller and six children: a background, the npcLabel rich text, a
 * tips label, an input background, a text input and a second rich text field.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace GuideUI
{
    public class NPCTextNode : GComponent
    {
        public Controller status;
        public GImage bg;
        public GRichTextField npcLabel;
        public GTextField tipsLabel;
        public GImage inputBg;
        public GTextInput inputLabel;
        public GRichTextField inputNpcLabel;
        public const string URL = "ui://8zd6mgzzxe2qx";

        public NPCTextNode()
        {
        }

        public static NPCTextNode CreateInstance()
        {
            return (NPCTextNode)UIPackage.CreateObject("GuideUI", "NPCTextNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            bg = (GImage)GetChildAt(0);
            npcLabel = (GRichTextField)GetChildAt(1);
            tipsLabel = (GTextField)GetChildAt(2);
            inputBg = (GImage)GetChildAt(3);
            inputLabel = (GTextInput)GetChildAt(4);
            // The text children are cast to different classes by position: 1 and 5 are rich text,
            // 2 is plain text and 4 is an input, so swapping them in the layout throws.
            inputNpcLabel = (GRichTextField)GetChildAt(5);
        }
    }
}
