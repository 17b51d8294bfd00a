/*
 * Registers every CommonUI class with the FairyGUI object factory, mapping each item URL to the C#
 * type that package creation should instantiate. BindAll must run before the package creates any
 * of these items. Otherwise creation yields base FairyGUI types, and the typed casts in
 * CreateInstance and ConstructFromXML throw. Because lookups happen only at creation time, the
 * order of the calls inside BindAll does not matter.
 */
using FairyGUI;

namespace CommonUI
{
    public class CommonUIBinder
    {
        /// <summary>
        /// Nested typed children depend on these entries together. AlertNode casts to
        /// AlertContentNode, which casts to AlertConfirmButton and AlertCancelButton, and
        /// AlertSurePopupNode also casts to AlertConfirmButton. Dropping any one entry breaks every
        /// alert that contains it.
        /// </summary>
        public static void BindAll()
        {
            UIObjectFactory.SetPackageItemExtension(MaskComponentNode.URL, typeof(MaskComponentNode));
            UIObjectFactory.SetPackageItemExtension(EventOvertimeButton.URL, typeof(EventOvertimeButton));
            UIObjectFactory.SetPackageItemExtension(EventTimeNode1.URL, typeof(EventTimeNode1));
            UIObjectFactory.SetPackageItemExtension(EventTimeNode2.URL, typeof(EventTimeNode2));
            UIObjectFactory.SetPackageItemExtension(AlertSurePopupNode.URL, typeof(AlertSurePopupNode));
            UIObjectFactory.SetPackageItemExtension(EventRefreshButton.URL, typeof(EventRefreshButton));
            UIObjectFactory.SetPackageItemExtension(EventTimeNode.URL, typeof(EventTimeNode));
            // This is registered before AlertContentNode, which is fine because nothing is created
            // during BindAll.
            UIObjectFactory.SetPackageItemExtension(AlertNode.URL, typeof(AlertNode));
            UIObjectFactory.SetPackageItemExtension(CollectGoldPigButton.URL, typeof(CollectGoldPigButton));
            UIObjectFactory.SetPackageItemExtension(EventComingSoonBtnNode.URL, typeof(EventComingSoonBtnNode));
            UIObjectFactory.SetPackageItemExtension(EventUnlockMainNode.URL, typeof(EventUnlockMainNode));
            UIObjectFactory.SetPackageItemExtension(EventUnlockNode.URL, typeof(EventUnlockNode));
            UIObjectFactory.SetPackageItemExtension(ResourceNode.URL, typeof(ResourceNode));
            UIObjectFactory.SetPackageItemExtension(AlertCancelButton.URL, typeof(AlertCancelButton));
            UIObjectFactory.SetPackageItemExtension(AlertContentNode.URL, typeof(AlertContentNode));
            // EventLockNode casts its child 7 to FoodUnlockNode2, so this entry must stay for
            // EventLockNode to build.
            UIObjectFactory.SetPackageItemExtension(FoodUnlockNode2.URL, typeof(FoodUnlockNode2));
            UIObjectFactory.SetPackageItemExtension(EventLockNode.URL, typeof(EventLockNode));
            UIObjectFactory.SetPackageItemExtension(IncomeCountNode.URL, typeof(IncomeCountNode));
            UIObjectFactory.SetPackageItemExtension(EffectPoolNode.URL, typeof(EffectPoolNode));
            UIObjectFactory.SetPackageItemExtension(LocusAnimationNode.URL, typeof(LocusAnimationNode));
            UIObjectFactory.SetPackageItemExtension(ObjectLocusNode.URL, typeof(ObjectLocusNode));
            UIObjectFactory.SetPackageItemExtension(ObjectNode.URL, typeof(ObjectNode));
            UIObjectFactory.SetPackageItemExtension(RewardCellSpeedNode.URL, typeof(RewardCellSpeedNode));
            UIObjectFactory.SetPackageItemExtension(RewardCellGoldPlateNode.URL, typeof(RewardCellGoldPlateNode));
            UIObjectFactory.SetPackageItemExtension(EventRewardCellNode.URL, typeof(EventRewardCellNode));
            // EventAlertMainNode casts child 1 to EventAlertNode and child 2 to CityIconNode, and
            // both are registered in this method.
            UIObjectFactory.SetPackageItemExtension(EventAlertMainNode.URL, typeof(EventAlertMainNode));
            UIObjectFactory.SetPackageItemExtension(CityIconNode.URL, typeof(CityIconNode));
            UIObjectFactory.SetPackageItemExtension(EventChefCellNode.URL, typeof(EventChefCellNode));
            UIObjectFactory.SetPackageItemExtension(EventButton.URL, typeof(EventButton));
            // EventAlertNode in turn needs EventButton, EventUnlockBtnNode,
            // EventComingSoonBtnNode, EventTimeNode1, EventRefreshButton and EventOvertimeButton
            // registered, and all of them appear in this list.
            UIObjectFactory.SetPackageItemExtension(EventAlertNode.URL, typeof(EventAlertNode));
            UIObjectFactory.SetPackageItemExtension(TitleNode3.URL, typeof(TitleNode3));
            // EventInsertMainNode casts its child 1 to EventInsertNode, so these two entries go
            // together.
            UIObjectFactory.SetPackageItemExtension(EventInsertMainNode.URL, typeof(EventInsertMainNode));
            UIObjectFactory.SetPackageItemExtension(EventInsertNode.URL, typeof(EventInsertNode));
            UIObjectFactory.SetPackageItemExtension(EventLockChefCellNode.URL, typeof(EventLockChefCellNode));
            UIObjectFactory.SetPackageItemExtension(RewardCellNode.URL, typeof(RewardCellNode));
            UIObjectFactory.SetPackageItemExtension(ResourceGetNode.URL, typeof(ResourceGetNode));
            UIObjectFactory.SetPackageItemExtension(AlertConfirmButton.URL, typeof(AlertConfirmButton));
            UIObjectFactory.SetPackageItemExtension(TitleNode.URL, typeof(TitleNode));
            UIObjectFactory.SetPackageItemExtension(FoodUnlockNode.URL, typeof(FoodUnlockNode));
            UIObjectFactory.SetPackageItemExtension(EventUnlockBtnNode.URL, typeof(EventUnlockBtnNode));
            // EventLockMainNode likewise casts its child 1 to EventLockNode.
            UIObjectFactory.SetPackageItemExtension(EventLockMainNode.URL, typeof(EventLockMainNode));
            UIObjectFactory.SetPackageItemExtension(PopupTitleNode.URL, typeof(PopupTitleNode));
            UIObjectFactory.SetPackageItemExtension(LevelRewardNode.URL, typeof(LevelRewardNode));
            UIObjectFactory.SetPackageItemExtension(SpeedUpPropNode1.URL, typeof(SpeedUpPropNode1));
            UIObjectFactory.SetPackageItemExtension(SpeedUpPropNode2.URL, typeof(SpeedUpPropNode2));
            UIObjectFactory.SetPackageItemExtension(GastronomeRewardNode.URL, typeof(GastronomeRewardNode));
            UIObjectFactory.SetPackageItemExtension(TitleNode4.URL, typeof(TitleNode4));
            UIObjectFactory.SetPackageItemExtension(TitleNode5.URL, typeof(TitleNode5));
            // Each URL is the item's address within the package, defined as a constant on the
            // class itself.
            UIObjectFactory.SetPackageItemExtension(ResourceGetMainNode.URL, typeof(ResourceGetMainNode));
        }
    }
}
