/*
 * Points at the table node's shop button, anchored on the education node's shop guide node.
 */
using UnityEngine;

public class Guide8GuideStep1: NPCGuideStep
{
   public Guide8GuideStep1()
   {
   }
   public override void StepProcess()
   {
        base.StepProcess();

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

        EducationUI.ShopBtn button = educationNode.tableNode.shopBtn;
        SetGestures(button, button, educationNode.shopGuideNode);

    }
}
