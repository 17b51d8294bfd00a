/*
 * Button subclass that binds its first controller and four children: a nested component at 0, a
 * text field at 1, a loader at 2 and a group at 4, with child 3 unbound. Each cast depends on the
 * package keeping that exact child order.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class InvitingButton : GButton
    {
        public const string URL = "ui://1urp4ybgzgq0tadivm";
        
        public Controller socialStatus;
        
        public GComponent bgNode;
        
        public GTextField titleLabel1;
        
        public GLoader iconNode;
        
        public GGroup titleGroup;
        
        public static InvitingButton CreateInstance()
        {
            return ((InvitingButton)(UIPackage.CreateObject("ButtonUI", "InvitingButton")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.socialStatus = this.GetControllerAt(0);
            this.bgNode = ((GComponent)(this.GetChildAt(0)));
            this.titleLabel1 = ((GTextField)(this.GetChildAt(1)));
            this.iconNode = ((GLoader)(this.GetChildAt(2)));
            this.titleGroup = ((GGroup)(this.GetChildAt(4)));
        }
    }
}
