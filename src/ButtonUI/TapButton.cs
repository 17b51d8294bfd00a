/*
 * Wraps the ButtonUI TapButton item as a typed button. CreateInstance builds it from the package,
 * and ConstructFromXML runs during that build and stores one controller and three children in
 * public fields.
 */
using FairyGUI;

namespace ButtonUI
{
    public class TapButton : GButton
    {
        public Controller tapColorStatus;
        public GLoader bg;
        public GGraph tipsGraph;
        public const string URL = "ui://1urp4ybgpvl9tadivg";

        public TapButton()
        {
        }
        
        public static TapButton CreateInstance()
        {
            return (TapButton)UIPackage.CreateObject("ButtonUI", "TapButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            // Controller 0 and child 1 are not bound.
            tapColorStatus = GetControllerAt(1);
            bg = (GLoader)GetChildAt(0);
            tipsGraph = (GGraph)GetChildAt(2);
        }
    }
}
