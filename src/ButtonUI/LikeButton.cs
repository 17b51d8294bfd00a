/*
 * Button subclass that binds a nested component at child 0 and an image, a text field and a group
 * at children 2 to 4, leaving child 1 unbound. It takes no controller, and any reordering of
 * children in the package breaks these casts.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class LikeButton : GButton
    {
        public const string URL = "ui://1urp4ybgbq8atadivv";
        
        public GComponent bgNode;
        
        public GImage gemIcon;
        
        public GTextField gemCountLabel;
        
        public GGroup gemGroup;
        
        public static LikeButton CreateInstance()
        {
            return ((LikeButton)(UIPackage.CreateObject("ButtonUI", "LikeButton")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.bgNode = ((GComponent)(this.GetChildAt(0)));
            this.gemIcon = ((GImage)(this.GetChildAt(2)));
            this.gemCountLabel = ((GTextField)(this.GetChildAt(3)));
            this.gemGroup = ((GGroup)(this.GetChildAt(4)));
        }
    }
}
