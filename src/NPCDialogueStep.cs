/*
 * Dialogue step whose StepPrepare runs the base preparation at most once until completion or end
 * clears the flag, so a restarted step can prepare again.
 */
using UnityEngine;
using FairyGUI;

public class NPCDialogueStep: NPCGuideStep
{
    /// <summary>
    /// Set on the first StepPrepare even when the step is destroyed, so later calls skip preparing
    /// until the flag is cleared.
    /// </summary>
    bool _doPrepare = false;

    public NPCDialogueStep()
    {
    }

    public override void StepPrepare()
    {
        if (!_doPrepare)
        {
            _doPrepare = true;
            if (_isDestroyed)
            {
                return;
            }
            base.StepPrepare();
        }
    }

    public override void StepComplete()
    {
        _doPrepare = false;
        base.StepComplete();
    }

    public override void StepEnd()
    {
        _doPrepare = false;
        base.StepEnd();
    }
}
