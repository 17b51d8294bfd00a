/*
 * Typed wrapper for the main newspaper layout. ConstructFromXML binds one controller, eighteen
 * children and two transitions by position. Several of the children are custom classes from this
 * package: NewspaperBgNode, NewspaperContentLabel, NewspaperRewardNode and NextLevelNode, plus
 * UserAvatarNode. Their casts succeed only when NewspaperUIBinder.BindAll has registered all of
 * them before this component is created. NewspaperMainNode reaches this class through its mainNode
 * field.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace NewspaperUI
{
    public class NewspaperNode : GComponent
    {
        public Controller status;
        public NewspaperBgNode bg;
        public GImage titleBg1;
        public GImage titleBg2;
        public GTextField titleLabel;
        public GTextField titleLabel1;
        public GTextField orderLabel;
        public GTextField contentLabel1;
        public GTextField contentTitleLabel;
        public GTextField contentTitleLabel1;
        public GTextField userNameLabel;
        public NewspaperContentLabel contentLabel;
        public UserAvatarNode avatarNode;
        public GTextField rewardLabel;
        public NewspaperRewardNode rewardNode;
        public GImage rewardIcon;
        public NextLevelNode nextLevelNode;
        public GTextField nextLabel;
        public GRichTextField nextTipsLabel;
        public Transition contentTitleShowAni;
        public Transition userNameShowAni;
        public const string URL = "ui://oealh1x2bfpqg";

        /// <summary>
        /// The cast holds only if this item's extension is registered.
        /// </summary>
        public static NewspaperNode CreateInstance()
        {
            return (NewspaperNode)UIPackage.CreateObject("NewspaperUI", "NewspaperNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The base call builds the children, controllers and transitions that the indexed
            // lookups below read.
            base.ConstructFromXML(xml);

            // The first controller defined on the component.
            status = GetControllerAt(0);
            // Children 0 to 2 are not bound; binding starts at index 3. Inserting a child before
            // index 3 shifts every later lookup.
            bg = (NewspaperBgNode)GetChildAt(3);
            titleBg1 = (GImage)GetChildAt(4);
            titleBg2 = (GImage)GetChildAt(5);
            titleLabel = (GTextField)GetChildAt(6);
            titleLabel1 = (GTextField)GetChildAt(7);
            orderLabel = (GTextField)GetChildAt(8);
            contentLabel1 = (GTextField)GetChildAt(9);
            contentTitleLabel = (GTextField)GetChildAt(10);
            contentTitleLabel1 = (GTextField)GetChildAt(11);
            userNameLabel = (GTextField)GetChildAt(12);
            // This field holds a NewspaperContentLabel component, not a text field. Its text is in
            // its own contentLabel child, which is separate from contentLabel1 above.
            contentLabel = (NewspaperContentLabel)GetChildAt(13);
            // The binder registers UserAvatarNode under a literal URL, and that URL must match
            // this child's item for the cast to succeed.
            avatarNode = (UserAvatarNode)GetChildAt(14);
            rewardLabel = (GTextField)GetChildAt(15);
            rewardNode = (NewspaperRewardNode)GetChildAt(16);
            rewardIcon = (GImage)GetChildAt(17);
            nextLevelNode = (NextLevelNode)GetChildAt(18);
            nextLabel = (GTextField)GetChildAt(19);
            // The child at index 20 must actually be a rich text field; a plain GTextField there
            // fails this cast.
            nextTipsLabel = (GRichTextField)GetChildAt(20);
            // Transitions are indexed separately from children: index 0 is contentTitleShowAni and
            // index 1 is userNameShowAni.
            contentTitleShowAni = GetTransitionAt(0);
            userNameShowAni = GetTransitionAt(1);
        }
    }
}
