using DG.Tweening;
using FairyGUI;

/// <summary>
/// cocos-style actions on FairyGUI objects: a sequence made for an object is stopped with
/// stopAllActions on that object.
/// </summary>
public static class FairyGUIAction
{
    public static Sequence CreateSequence(this GObject obj, bool autoKill = false)
    {
        return DOTween.Sequence().SetTarget(obj).SetAutoKill(autoKill);
    }

    public static void stopAllActions(this GObject obj, bool complete = false)
    {
        DOTween.Kill(obj, complete);
    }
}
