/*
 * Points at the education node's world map button, anchored on its world map guide node.
 */
using UnityEngine;
using FairyGUI;

public class Guide4GuideStep7: NPCGuideStep
{
    public Guide4GuideStep7()
    {
    }

    public override void StepProcess()
    {
        base.StepProcess();

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;
        SetGestures(educationNode.worldMapBtn, educationNode.worldMapBtn, educationNode.worldMapGuideNode);
    }
}
