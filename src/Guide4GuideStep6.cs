/*
 * Highlights the whole gastronome window, which is gesture source, target and anchor, so the
 * gesture covers the window and not one of its buttons.
 */
using UnityEngine;
using FairyGUI;
using GastronomeInfoUI;

public class Guide4GuideStep6: NPCGuideStep
{
    public Guide4GuideStep6()
    {
    }

    public override void StepProcess()
    {
        base.StepProcess();

        IPopupWindow burgerMenuUIWindow = SingletonData<PopupManager>.Instance.GetWindow("GastronomeMainNode");

        GastronomeMainNode gastronomeMainNode = (GastronomeMainNode)burgerMenuUIWindow.MainNode;

        SetGestures(gastronomeMainNode, gastronomeMainNode, gastronomeMainNode);
    }
}
