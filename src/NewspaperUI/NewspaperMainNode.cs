/*
 * Top-level newspaper component. It binds one controller, one transition and two children, and
 * those children are themselves custom classes registered by NewspaperUIBinder.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace NewspaperUI
{
    public class NewspaperMainNode : GComponent
    {
        public Controller aniStatus;
        public NewspaperNode mainNode;
        public NewspaperGetButton getBtn;
        public Transition showAni;
        public const string URL = "ui://oealh1x2bfpq0";

        public static NewspaperMainNode CreateInstance()
        {
            return (NewspaperMainNode)UIPackage.CreateObject("NewspaperUI", "NewspaperMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            aniStatus = GetControllerAt(0);
            // The child is created during base.ConstructFromXML, so this cast works only if
            // NewspaperNode's extension was registered before this component was built. The same
            // holds for getBtn.
            mainNode = (NewspaperNode)GetChildAt(0);
            getBtn = (NewspaperGetButton)GetChildAt(1);
            // The first transition defined on this component.
            showAni = GetTransitionAt(0);
        }
    }
}
