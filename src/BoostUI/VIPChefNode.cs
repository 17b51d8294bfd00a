/*
 * Button subclass that binds a loader and an image from children 1 and 2 and leaves child 0
 * unbound. BoostMainNode reaches it through its chefNode field, so its URL must be registered
 * before that panel is built.
 */
namespace BoostUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class VIPChefNode : GButton
    {
        public const string URL = "ui://i66vpns0kp1z4i";
        
        public GLoader iconNode;
        
        public GImage markBg;
        
        public static VIPChefNode CreateInstance()
        {
            return ((VIPChefNode)(UIPackage.CreateObject("BoostUI", "VIPChefNode")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.iconNode = ((GLoader)(this.GetChildAt(1)));
            this.markBg = ((GImage)(this.GetChildAt(2)));
        }
    }
}
