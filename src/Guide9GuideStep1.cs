/*
 * Touch step pointing from the shop button to the whole education node, which is target and
 * anchor.
 */
using UnityEngine;
using FairyGUI;
public class Guide9GuideStep1: TouchGuideStep
{
   public Guide9GuideStep1()
   {
   }
   public override void StepProcess()
   {
        base.StepProcess();

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;
        SetGestures(educationNode.shopButton, educationNode, educationNode);
    }
}
