/*
 * Exposes a package component's two text fields and group as typed fields. They are filled in
 * after the library constructs the component from its package description.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace GastronomeInfoUI
{
    public class GastronomeSkillDescNode : GComponent
    {
        public GTextField label1;
        public GTextField label2;
        public GGroup group;
        public const string URL = "ui://53tvk1qqene7i";

        public GastronomeSkillDescNode()
        {
        }

        public static GastronomeSkillDescNode CreateInstance()
        {
            return (GastronomeSkillDescNode)UIPackage.CreateObject("GastronomeInfoUI", "GastronomeSkillDescNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Children are fetched by display-list position, so reordering them in the layout
            // breaks these casts.
            label1 = (GTextField)GetChildAt(0);
            label2 = (GTextField)GetChildAt(1);
            group = (GGroup)GetChildAt(2);
        }
    }
}
