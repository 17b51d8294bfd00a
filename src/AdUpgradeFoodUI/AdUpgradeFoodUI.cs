/*
 * Binds three FairyGUI components from the AdUpgradeFoodUI package to typed fields, so code can
 * reach their children by name rather than by index. Each class has a CreateInstance method, which
 * builds the package item and casts it. Each also overrides ConstructFromXML, which FairyGUI calls
 * while building the component, and which fills the fields from the child list. The main node
 * nests the two level-node classes, so those children must be built as their own types for its
 * casts to hold.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine.Events;

namespace AdUpgradeFoodUI
{
    public class AdUpgradeFoodLevelNode : GComponent
    {
        public GImage levelBg;
        public GTextField levelLabel;
        public const string URL = "ui://6ea54po9txbt8";

        /// <summary>
        /// The cast succeeds only when the package item named here is built as this class;
        /// otherwise it throws InvalidCastException.
        /// </summary>
        public static AdUpgradeFoodLevelNode CreateInstance()
        {
            return (AdUpgradeFoodLevelNode)UIPackage.CreateObject("AdUpgradeFoodUI", "AdUpgradeFoodLevelNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Fields are bound by child position, so the editor's child order must keep the image
            // first and the text second; swapping them makes both casts fail.
            levelBg = (GImage)GetChildAt(0);
            levelLabel = (GTextField)GetChildAt(1);
        }
    }

    public class AdUpgradeFoodLevelNode2 : GComponent
    {
        public GImage levelBg;
        public GTextField levelLabel;
        public const string URL = "ui://6ea54po9txbt3";

        public static AdUpgradeFoodLevelNode2 CreateInstance()
        {
            return (AdUpgradeFoodLevelNode2)UIPackage.CreateObject("AdUpgradeFoodUI", "AdUpgradeFoodLevelNode2");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            levelBg = (GImage)GetChildAt(0);
            levelLabel = (GTextField)GetChildAt(1);
        }
    }

    public class AdUpgradeFoodMainNode : GComponent
    {
        public Controller status;
        public GGraph bg;
        public GLabel titleNode;
        public GGraph foodEffectGraph;
        public GLoader upgradeFoodIcon;
        public GTextField upgradeFoodNameLabel;
        public AdUpgradeFoodLevelNode upgradeFoodLevelNode;
        public GImage upgradeArrorIcon;
        public GTextField foodNameLabel;
        public GLoader foodIcon;
        public AdUpgradeFoodLevelNode2 foodLevelNode;
        public GButton adBtn;
        public GButton gemBtn;
        public GTextField tapLabel;
        public AttributeNode popularityNode;
        public AttributeNode priceNode;
        public GButton closeButton;
        public const string URL = "ui://6ea54po9txbt2";

        public static AdUpgradeFoodMainNode CreateInstance()
        {
            return (AdUpgradeFoodMainNode)UIPackage.CreateObject("AdUpgradeFoodUI", "AdUpgradeFoodMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The base call must come first, because the children and controllers it creates are
            // what the indexed lookups below read.
            base.ConstructFromXML(xml);

            status = this.GetControllerAt(0);
            bg = (GGraph)GetChildAt(0);
            titleNode = (GLabel)GetChildAt(1);
            foodEffectGraph = (GGraph)GetChildAt(2);
            upgradeFoodIcon = (GLoader)GetChildAt(3);
            upgradeFoodNameLabel = (GTextField)GetChildAt(4);
            // Children 5 and 9 must be the two level-node types, and their own ConstructFromXML is
            // what fills levelBg and levelLabel.
            upgradeFoodLevelNode = (AdUpgradeFoodLevelNode)GetChildAt(5);
            upgradeArrorIcon = (GImage)GetChildAt(6);
            foodNameLabel = (GTextField)GetChildAt(7);
            foodIcon = (GLoader)GetChildAt(8);
            foodLevelNode = (AdUpgradeFoodLevelNode2)GetChildAt(9);
            adBtn = (GButton)GetChildAt(10);
            gemBtn = (GButton)GetChildAt(11);
            tapLabel = (GTextField)GetChildAt(12);
            popularityNode = (AttributeNode)GetChildAt(13);
            priceNode = (AttributeNode)GetChildAt(14);
            closeButton = (GButton)GetChildAt(15);
        }
    }

}
