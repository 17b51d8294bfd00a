/*
 * Component that binds its first controller and the loader at child 0. GastronomeButton casts one
 * of its children to this type, which needs the ButtonUIBinder registration to succeed.
 */
namespace ButtonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class IconMaskNode : GComponent
    {
        public const string URL = "ui://1urp4ybgbq8atadivt";
        
        public Controller iconStatus;
        
        public GLoader iconNode;
        
        public static IconMaskNode CreateInstance()
        {
            return ((IconMaskNode)(UIPackage.CreateObject("ButtonUI", "IconMaskNode")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.iconStatus = this.GetControllerAt(0);
            this.iconNode = ((GLoader)(this.GetChildAt(0)));
        }
    }
}
