using UnityEngine;
using FairyGUI;
using ShopUI;
public class Guide8GuideStep2: NPCGuideStep
{
    /// <summary>
    /// Food id to find in the shop list; it is static, so it has to be set before this step starts
    /// processing.
    /// </summary>
    public static int targetFoodId = 0;
    public Guide8GuideStep2()
   {
   }
   public override void StepProcess()
   {
        base.StepProcess();

        IPopupWindow burgerMenuUIWindow = SingletonData<PopupManager>.Instance.GetWindow("ShopMainNode");

        ShopMainNode shopMainNode = (ShopMainNode)burgerMenuUIWindow.MainNode;

        ShopNode getFoodNode = shopMainNode.mainNode;
        GList foodList = getFoodNode.list;
        
        FoodCellNode foodCellNode = null;
        
        GObject[] childArray = foodList.GetChildren();

        foreach (GObject childObj in childArray)
        {
            // The direct cast throws on a child that is not a FoodCellNode, so the null check only
            // skips null entries.
            FoodCellNode child = (FoodCellNode)childObj;
            
            if (child == null)
            {
                continue;
            }

            if (child.foodId == targetFoodId)
            {
                foodCellNode = child;

                break;
            }
        }

        // Ends the guide when the target food is not listed, cannot be bought or shows another
        // page than gold, instead of pointing at a dead or hidden button.
        if (foodCellNode == null || foodCellNode.buyBtn.enabled == false || foodCellNode.btnStatus.selectedPage != "gold")
        {
            StepEnd();

            return;
        }

        SetGestures(foodCellNode.buyBtn, foodCellNode.buyBtn, foodCellNode.buyGuideNode);
   }

}
