/*
 * Label subclass from CommonUI that keeps its status controller and two loaders: the icon
 * background at child 0 and the shadow icon at child 2.
 */
using FairyGUI;

namespace CommonUI
{
    public class CityIconNode : GLabel
    {
        public Controller status;
        public GLoader iconBg;
        public GLoader shadowIcon;
        public const string URL = "ui://qplaitbvozg7tahf";

        public CityIconNode()
        {
        }
        
        public static CityIconNode CreateInstance()
        {
            return (CityIconNode)UIPackage.CreateObject("CommonUI", "CityIconNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            status = GetControllerAt(0);
            iconBg = (GLoader)GetChildAt(0);
            // Child 1 has no field here.
            shadowIcon = (GLoader)GetChildAt(2);
        }
    }
}
