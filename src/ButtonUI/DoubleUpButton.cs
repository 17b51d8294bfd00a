/*
 * Button subclass that binds its first controller, the loader at child 0 and the text field at
 * child 2, skipping child 1. GastronomeHireButton uses the same bindings under its own URL.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class DoubleUpButton : GButton
    {
        public const string URL = "ui://1urp4ybgrj3j2";
        
        public Controller status;
        
        public GLoader bg;
        
        public GTextField title1;
        
        public static DoubleUpButton CreateInstance()
        {
            return ((DoubleUpButton)(UIPackage.CreateObject("ButtonUI", "DoubleUpButton")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.status = this.GetControllerAt(0);
            this.bg = ((GLoader)(this.GetChildAt(0)));
            this.title1 = ((GTextField)(this.GetChildAt(2)));
        }
    }
}
