/*
 * Shows one collectible reward entry as one of three controller pages ("lock", "unclaimed",
 * "claimed") and claims the reward when the unclaimed cell is clicked. ConstructFromXML binds the
 * child fields by index, and ConstructFromResource hooks up the click handler. reloadView fills
 * the labels from a NewspaperData and keeps both data objects. The click handler reads those kept
 * objects, so reloadView has to run before a click can claim anything.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using EducationUI;

namespace CollectUI
{
	public class CollectAwardsCellNode: GComponent
    {
        public Controller status;
        public CollectAwardsCellNode1 node1;
        public GComponent node3;
        public CollectAwardsCellNode2 node2;
        public GLoader aniIcon;
        public GTextField aniLabel;
        public GGroup aniGroup;
        public Transition ani;
        public const string URL = "ui://ahxreagfdsuq9";
        /// <summary>
        /// Set by reloadView, read by touchEvent when claiming, and nulled in Dispose.
        /// </summary>
        private EducationData _educationData;
        private NewspaperData _newspaperData;

        public CollectAwardsCellNode()
        {
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            // Registered after base construction, so the controller and children bound in
            // ConstructFromXML already exist when a click arrives.
            onClick.Add(touchEvent);
        }

        public override void Dispose()
        {
            _educationData = null;
            _newspaperData = null;
            base.Dispose();
        }

        public void reloadView(NewspaperData newspaperData, EducationData educationData)
        {
            node1.titleLabel.text = Common.LocalizedStringForKey(newspaperData.config.Title);
            node1.descLabel.text = Common.LocalizedStringForKey(newspaperData.config.Desc);
            // A status of 1 means locked. Any other value shows claimed or unclaimed, based on
            // hasClaimCollectReward for the entry's collectKey.
            if (newspaperData.status == 1)
            {
                status.selectedPage = "lock";
                // Default unlock text for types other than Level and Food; those two branches
                // overwrite it.
                node2.unlockLabel1.text = Common.LocalizedStringForKey(newspaperData.config.Desc);

                if (newspaperData.type == NewspaperType.Level)
                {
                    node2.unlockLabel1.text = string.Format(Common.LocalizedStringForKey("Reach Level {0}"), newspaperData.config.Level);
                    // Progress as current/required, e.g. user level 3 against config level 5 gives
                    // "(3/5)".
                    node2.unlockLabel2.text = $"({educationData.userData.userLevel}/{newspaperData.config.Level})";
                }
                else if (newspaperData.type == NewspaperType.Food)
                {
                    FoodUIData foodUI = educationData.getFoodUIData(newspaperData.config.FoodId);
                    // FoodCount fills {0} and the food's display name fills {1} of the localized
                    // template.
                    node2.unlockLabel1.text = string.Format(Common.LocalizedStringForKey("Get {0} lv.{1} dishes in your restaurant"), newspaperData.config.FoodCount, foodUI.name);
                    node2.unlockLabel2.text = $"({educationData.getActualFoodCount(newspaperData.config.FoodId)}/{newspaperData.config.FoodCount})";
                }
            }
            else
            {
                var claimed = educationData.hasClaimCollectReward(newspaperData.collectKey);
                if (claimed)
                {
                    status.selectedPage = "claimed";
                }
                else
                {
                    status.selectedPage = "unclaimed";
                }
            }
            // The reward count is written for every status, so the fly-up label is ready before a
            // claim.
            aniLabel.text = $"+ {educationData.getCollectReward(newspaperData.collectKey).Count}";
            _educationData = educationData;
            _newspaperData = newspaperData;
        }

        void touchEvent()
        {
            // Only the unclaimed page reacts. The page switches to "claimed" at once, so a second
            // click does nothing.
            if(status.selectedPage == "unclaimed")
            {
                // The piggy bank animation plays only while gems are below maxGem. The claim
                // itself goes ahead either way.
                if(EducationNode.Instance.mainData.piggyBankData.gem < EducationNode.Instance.mainData.piggyBankData.config.maxGem)
                {
                    EducationNode.Instance.runPiggyBankAni(aniIcon);
                }
                status.selectedPage = "claimed";
                _educationData.claimCollectReward(_newspaperData.collectKey);
                aniGroup.visible = true;
                ani.Play();
            }
        }

        /// <summary>
        /// Create a new instance of CollectAwardsCellNode
        /// </summary>
        public static CollectAwardsCellNode CreateInstance()
        {
            return (CollectAwardsCellNode)UIPackage.CreateObject("CollectUI", "CollectAwardsCellNode");
        }
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Children are read by position, so the casts depend on the package keeping this child
            // order.
            status = GetControllerAt(0);
            node1 = (CollectAwardsCellNode1)GetChildAt(0);
            node3 = (GComponent)GetChildAt(1);
            node2 = (CollectAwardsCellNode2)GetChildAt(2);
            aniIcon = (GLoader)GetChildAt(3);
            aniLabel = (GTextField)GetChildAt(4);
            aniGroup = (GGroup)GetChildAt(5);
            ani = GetTransitionAt(0);
        }
    }
}
