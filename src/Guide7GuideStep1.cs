/*
 * Points at right-side button 1, first moving the rank guide node so its y matches the button's
 * centre.
 */
using UnityEngine;

public class Guide7GuideStep1 : NPCGuideStep
{
    public Guide7GuideStep1()
   {
   }

    public override void StepProcess()
    {
        base.StepProcess();

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;
        EducationUI.RightButton button = educationNode.getRightButtonById (1);
		// Centre is xy plus half the size: xy (10,100) with size (80,40) gives (50,120), then it
		// is converted into the guide node's parent space.
		Vector2 finalPoint = button.parent.TransformPoint(button.xy + button.size * 0.5f, educationNode.rankGuideNode.parent);
        educationNode.rankGuideNode.xy = new Vector2 (educationNode.rankGuideNode.xy.x, finalPoint.y);

        SetGestures(button, button, EducationUI.EducationNode.Instance.rankGuideNode);
    }
}
