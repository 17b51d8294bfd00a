/*
 * Typed wrapper for the prop panel. ConstructFromXML binds eleven children in order, index 0 to
 * 10, with no gaps. The children include two plain GComponent children, an ActionBarNode progress
 * bar and two buttons. The actionBar cast requires PropUIBinder to have registered ActionBarNode
 * beforehand.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace PropUI
{
    public class PropNode : GComponent
    {
        public GLabel titleNode;
        public GImage bg;
        public GImage bg2;
        public GComponent propNode;
        public GComponent propDescIcon;
        public GTextField actionLabel;
        public GTextField timeLabel;
        public ActionBarNode actionBar;
        public GTextField tipsLabel;
        public GButton adBtn;
        public GButton gemBtn;
        public const string URL = "ui://4f2p2pe0rj3j5";

        public static PropNode CreateInstance()
        {
            // The cast succeeds once this item's extension is registered.
            return (PropNode)UIPackage.CreateObject("PropUI", "PropNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The base call must run before the positional lookups.
            base.ConstructFromXML(xml);

            titleNode = (GLabel)GetChildAt(0);
            bg = (GImage)GetChildAt(1);
            bg2 = (GImage)GetChildAt(2);
            // Indices 3 and 4 are read as plain GComponent with no custom class.
            propNode = (GComponent)GetChildAt(3);
            propDescIcon = (GComponent)GetChildAt(4);
            actionLabel = (GTextField)GetChildAt(5);
            timeLabel = (GTextField)GetChildAt(6);
            // The child must be built as ActionBarNode; a plain progress bar here makes the cast
            // throw.
            actionBar = (ActionBarNode)GetChildAt(7);
            tipsLabel = (GTextField)GetChildAt(8);
            adBtn = (GButton)GetChildAt(9);
            gemBtn = (GButton)GetChildAt(10);
        }
    }
}
