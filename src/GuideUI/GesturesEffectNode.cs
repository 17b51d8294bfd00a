/*
 * Wraps a component with one controller, one image and one transition, so callers can switch
 * states and play the animation through typed fields.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace GuideUI
{
    public class GesturesEffectNode : GComponent
    {
        public Controller aniStatus;
        public GImage iconNode;
        public Transition ani;
        public const string URL = "ui://8zd6mgzzc30cs";

        public GesturesEffectNode()
        {
        }

        public static GesturesEffectNode CreateInstance()
        {
            return (GesturesEffectNode)UIPackage.CreateObject("GuideUI", "GesturesEffectNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            aniStatus = GetControllerAt(0);
            iconNode = (GImage)GetChildAt(0);
            // Transitions are indexed separately from children, so index 0 here is the first
            // transition.
            ani = GetTransitionAt(0);
        }
    }
}
