/*
 * Event alert body from CommonUI that exposes sixteen children and one controller as typed fields.
 * Callers can then fill the title, description, rewards and timer and reach the action buttons
 * without index lookups. ConstructFromXML first lets the base class build every child from XML,
 * then reads children 0 to 15 in order and casts each one to its expected type.
 */
using FairyGUI;

namespace CommonUI
{
    public class EventAlertNode : GComponent
    {
        public Controller status;
        public GComponent bgNode;
        public GTextField titleLabel;
        public EventButton okButton;
        public GTextField descLabel;
        public GTextField rewardLabel;
        public GList rewardList;
        public EventUnlockBtnNode unlockNode;
        public GGraph guideNode;
        public EventComingSoonBtnNode comingsoonBtn;
        public GTextField backHomeLabel;
        public EventTimeNode1 timeNode;
        public EventRefreshButton gemBtn;
        public GTextField timeOutLabel;
        public GTextField timeOutDescLabel;
        public EventOvertimeButton overtimeBtn;
        public GTextField overtimeDescLabel;
        public const string URL = "ui://qplaitbvozg7tahj";

        public EventAlertNode()
        {
        }
        
        public static EventAlertNode CreateInstance()
        {
            return (EventAlertNode)UIPackage.CreateObject("CommonUI", "EventAlertNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            status = GetControllerAt(0);
            bgNode = (GComponent)GetChildAt(0);
            titleLabel = (GTextField)GetChildAt(1);
            // Six of these casts target custom classes: EventButton, EventUnlockBtnNode,
            // EventComingSoonBtnNode, EventTimeNode1, EventRefreshButton and EventOvertimeButton.
            // Each cast succeeds only if that class is registered for its nested item before
            // creation.
            okButton = (EventButton)GetChildAt(2);
            descLabel = (GTextField)GetChildAt(3);
            rewardLabel = (GTextField)GetChildAt(4);
            rewardList = (GList)GetChildAt(5);
            unlockNode = (EventUnlockBtnNode)GetChildAt(6);
            // Every index here is tied to the child order in the package. Reordering children
            // there changes which object each field gets, or makes a cast throw.
            guideNode = (GGraph)GetChildAt(7);
            comingsoonBtn = (EventComingSoonBtnNode)GetChildAt(8);
            backHomeLabel = (GTextField)GetChildAt(9);
            timeNode = (EventTimeNode1)GetChildAt(10);
            gemBtn = (EventRefreshButton)GetChildAt(11);
            timeOutLabel = (GTextField)GetChildAt(12);
            timeOutDescLabel = (GTextField)GetChildAt(13);
            overtimeBtn = (EventOvertimeButton)GetChildAt(14);
            overtimeDescLabel = (GTextField)GetChildAt(15);
        }
    }
}
