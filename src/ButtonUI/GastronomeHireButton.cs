/*
 * Button subclass that keeps its first controller, the loader at child 0 and the text field at
 * child 2, leaving child 1 unbound. Its layout matches DoubleUpButton, but it is registered under
 * its own URL.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class GastronomeHireButton : GButton
    {
        public const string URL = "ui://1urp4ybgtxbttadiw3";
        
        public Controller status;
        
        public GLoader bg;
        
        public GTextField title1;
        
        public static GastronomeHireButton CreateInstance()
        {
            return ((GastronomeHireButton)(UIPackage.CreateObject("ButtonUI", "GastronomeHireButton")));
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
