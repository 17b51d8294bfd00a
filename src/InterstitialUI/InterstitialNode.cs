/*
 * Binds two controllers, seven children and one transition of the interstitial panel, including
 * nested GoldPlateNode, MoneyNode and SpeedUpNode wrappers. Each nested cast depends on
 * InterstitialUIBinder having mapped the child's package item to its class before creation.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace InterstitialUI
{
    public class InterstitialNode : GComponent
    {
        public Controller status;
        public Controller aniStatus;
        public GLoader gourmentIcon;
        public GImage bg;
        public GoldPlateNode goldPlateNode;
        public MoneyNode moneyNode;
        public SpeedUpNode speedUpNode;
        public GImage waiterIconNode;
        public GTextField waiterLabel;
        public Transition showAni;
        public const string URL = "ui://68qdzcxgtxbt4";

        public InterstitialNode()
        {
        }

        public static InterstitialNode CreateInstance()
        {
            return (InterstitialNode)UIPackage.CreateObject("InterstitialUI", "InterstitialNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            aniStatus = GetControllerAt(1);
            // Child 0 is cast to GLoader while the other visuals are GImage; a different class at
            // this position throws.
            gourmentIcon = (GLoader)GetChildAt(0);
            bg = (GImage)GetChildAt(1);
            goldPlateNode = (GoldPlateNode)GetChildAt(2);
            moneyNode = (MoneyNode)GetChildAt(3);
            speedUpNode = (SpeedUpNode)GetChildAt(4);
            waiterIconNode = (GImage)GetChildAt(5);
            waiterLabel = (GTextField)GetChildAt(6);
            // Only the first transition is bound, and it is not started here.
            showAni = GetTransitionAt(0);
        }
    }
}
