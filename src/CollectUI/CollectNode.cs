/*
 * Typed CollectUI content component that exposes two controllers, a title, two tab buttons, a
 * background loader, a list and three transitions. All of them are fetched by index after the base
 * class builds them from XML, and callers drive the tabs and animations through these fields.
 */
using FairyGUI;

namespace CollectUI
{
    public class CollectNode : GComponent
    {
        public Controller status;
        public Controller showType;
        public GLabel titleBg;
        public GButton tabBtn1;
        public GButton tabBtn2;
        public GLoader bg;
        public GList list;
        public Transition showAni;
        public Transition tapAni1;
        public Transition tapAni2;
        public const string URL = "ui://ahxreagfpvl95";

        public CollectNode()
        {
        }
        
        public static CollectNode CreateInstance()
        {
            return (CollectNode)UIPackage.CreateObject("CollectUI", "CollectNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            status = GetControllerAt(0);
            showType = GetControllerAt(1);
            titleBg = (GLabel)GetChildAt(0);
            tabBtn1 = (GButton)GetChildAt(1);
            tabBtn2 = (GButton)GetChildAt(2);
            bg = (GLoader)GetChildAt(3);
            list = (GList)GetChildAt(4);
            // Transitions are indexed separately from children, so transition 0 and child 0 are
            // unrelated.
            showAni = GetTransitionAt(0);
            tapAni1 = GetTransitionAt(1);
            tapAni2 = GetTransitionAt(2);
        }
    }
}
