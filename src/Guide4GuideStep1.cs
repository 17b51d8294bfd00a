/*
 * Starts guide 4 by pointing at the shop button, anchored on the table node's shop guide node.
 */
using UnityEngine;
using FairyGUI;

public class Guide4GuideStep1: NPCGuideStep
{
    public Guide4GuideStep1()
    {
    }

    public override void StepProcess()
    {
        base.StepProcess();

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;
        SetGestures(educationNode.shopButton, educationNode.shopButton, educationNode.tableNode.shopGuideNode);
    }
}
