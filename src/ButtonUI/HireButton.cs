/*
 * Button subclass that binds its first controller and the loader at child 0, and gives other
 * children no field. Both lookups are by position, so the package order decides what they point
 * to.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class HireButton : GButton
    {
        public const string URL = "ui://1urp4ybgqs2wtadiw2";
        
        public Controller colorStatus;
        
        public GLoader bg;
        
        public static HireButton CreateInstance()
        {
            return ((HireButton)(UIPackage.CreateObject("ButtonUI", "HireButton")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.colorStatus = this.GetControllerAt(0);
            this.bg = ((GLoader)(this.GetChildAt(0)));
        }
    }
}
