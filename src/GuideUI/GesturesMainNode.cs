/*
 * Gesture view that binds a controller, a nested GesturesEffectNode, an icon image and the first
 * transition. All of them are resolved after the base constructor has built the component.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace GuideUI
{
    public class GesturesMainNode : GComponent
    {
        public Controller aniStatus;
        public GesturesEffectNode effectNode;
        public GImage gestureIcon;
        public Transition ani;
        public const string URL = "ui://8zd6mgzzqu4x4";

        public GesturesMainNode()
        {
        }

        public static GesturesMainNode CreateInstance()
        {
            return (GesturesMainNode)UIPackage.CreateObject("GuideUI", "GesturesMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            aniStatus = GetControllerAt(0);
            // Child 0 is not bound; the effect node is expected at position 1 and the icon at
            // position 2.
            effectNode = (GesturesEffectNode)GetChildAt(1);
            gestureIcon = (GImage)GetChildAt(2);
            ani = GetTransitionAt(0);
        }
    }
}
