/*
 * Points the guide gesture at right-side button 4 and first moves the rank guide node vertically
 * so it lines up with that button's centre.
 */
using UnityEngine;
public class Guide10GuideStep1: NPCGuideStep
{
    public Guide10GuideStep1()
    {
    }
    public override void StepProcess()
    {
        base.StepProcess();

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

        EducationUI.RightButton button = educationNode.getRightButtonById(4);
        // Takes the button's centre (xy plus half its size) from the button's parent space into
        // the guide node's parent space; only y is used.
        Vector2 finalPoint = button.parent.TransformPoint(button.xy + button.size * 0.5f, educationNode.rankGuideNode.parent);
        educationNode.rankGuideNode.xy = new Vector2(educationNode.rankGuideNode.xy.x, finalPoint.y);
        SetGestures(button, button, educationNode.rankGuideNode, null);
    }
}
