/*
 * Holds typed references to the children of the main boost panel: plain widgets, nested
 * description nodes of this namespace and one transition. ConstructFromXML fills every field by
 * position in the child list, so the order of children in the package decides which object each
 * field gets. Several fields are typed as classes of this namespace, so BoostUIBinder.BindAll must
 * run before the panel is created or those casts throw.
 */
namespace BoostUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class BoostMainNode : GComponent
    {
        public const string URL = "ui://i66vpns0kp1z4c";
        
        public GGraph bg;
        
        public GLabel titleNode;
        
        public GImage vipIcon;
        
        public GButton closeButton;
        
        public BoostDescNode descNode;
        
        public VIPOfflineNode offlineNode;
        
        public VIPChefNode chefNode;
        
        public VIPTimePropNode timePropNode;
        
        public BuyButton buyBtn;
        
        public GButton privacyBtn;
        
        public GemDescNode gemDescNode;
        
        public TitleDescNode tablesDescNode;
        
        public TitleDescNode waitressesDescNode;
        
        public TitleDescNode waitressesSpeedDescNode;
        
        public TitleDescNode offlineDescNode;
        
        public GGroup listGroup;
        
        public Transition btnAni;
        
        public static BoostMainNode CreateInstance()
        {
            return ((BoostMainNode)(UIPackage.CreateObject("BoostUI", "BoostMainNode")));
        }
        
        public override void ConstructFromXML(XML xml)
        {
            // The children and transitions already exist when this runs, so the fields below can
            // read them directly after the base setup.
            base.ConstructFromXML(xml);
            this.bg = ((GGraph)(this.GetChildAt(0)));
            this.titleNode = ((GLabel)(this.GetChildAt(1)));
            this.vipIcon = ((GImage)(this.GetChildAt(2)));
            this.closeButton = ((GButton)(this.GetChildAt(3)));
            this.descNode = ((BoostDescNode)(this.GetChildAt(4)));
            this.offlineNode = ((VIPOfflineNode)(this.GetChildAt(5)));
            this.chefNode = ((VIPChefNode)(this.GetChildAt(6)));
            this.timePropNode = ((VIPTimePropNode)(this.GetChildAt(7)));
            this.buyBtn = ((BuyButton)(this.GetChildAt(8)));
            this.privacyBtn = ((GButton)(this.GetChildAt(9)));
            this.gemDescNode = ((GemDescNode)(this.GetChildAt(10)));
            // Children 11 through 14 all share the TitleDescNode type. If two of them are swapped
            // in the package the casts still succeed, but each field then drives a different text.
            this.tablesDescNode = ((TitleDescNode)(this.GetChildAt(11)));
            this.waitressesDescNode = ((TitleDescNode)(this.GetChildAt(12)));
            this.waitressesSpeedDescNode = ((TitleDescNode)(this.GetChildAt(13)));
            this.offlineDescNode = ((TitleDescNode)(this.GetChildAt(14)));
            this.listGroup = ((GGroup)(this.GetChildAt(15)));
            // Only the transition at index 0 is kept, and it is looked up by position rather than
            // by name.
            this.btnAni = this.GetTransitionAt(0);
        }
    }
}
