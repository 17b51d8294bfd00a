/// <summary>
/// Runs a food's activation as a stage machine over ActivateSkillStatus. Assigning the status
/// property runs the matching run…Action hook once per real change and then zeroes _currentDelay.
/// Each update call runs the current stage's update… hook. Hooks run before that reset, so they
/// still see the count from the stage being left, and a hook may assign status again, nesting a
/// transition. Entering Stay calls updateToFinalStatus, which saves food data. Entering Over sets
/// _normalOver, which makes isDone true and lets stop call updateToFinalStatus. startWithUnit
/// clears both flags and calls the food's updatePosition; the shown subclasses choose the first
/// stage.
/// </summary>
public class ActivateSkill : SkillInterval
{
    protected bool _normalOver;
    protected float _delay;
    protected float _currentDelay;

    protected float _stayDelay;

    protected bool _isFinalStatus;

    protected ActivateSkillStatus _status;

    protected ActivateSkillStatus status
    {
        get
        {
            return _status;
        }

        set
        {
            if (_status == value)
            {
                return;
            }

            _status = value;

            if (_status == ActivateSkillStatus.Prepare)
            {
                runPrepareAction();
            }
            else if (_status == ActivateSkillStatus.PrepareOver)
            {
                runPrepareOverAction();
            }
            else if (_status == ActivateSkillStatus.Stay)
            {
                runStayAction();
            }
            else if (_status == ActivateSkillStatus.Over)
            {
                runOverAction();
            }
            _currentDelay = 0;
        }
    }

    public ActivateSkill()
    {
 
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        _normalOver = false;
        _isFinalStatus = false;
        Food food = (Food)this.unit;
        food.updatePosition();
    }

    public override void update(float dt)
    {
        base.update(dt);
        if (_status == ActivateSkillStatus.Prepare)
        {
            updatePrepare(dt);
        }
        else if (_status == ActivateSkillStatus.PrepareOver)
        {
            updatePrepareOver(dt);
        }
        else if (_status == ActivateSkillStatus.Stay)
        {
            updateStay(dt);
        }
        else if (_status == ActivateSkillStatus.Over)
        {
            updateOver(dt);
        }
    }

    public override void stop()
    {
        if (_normalOver)
        {
            updateToFinalStatus();
        }

        base.stop();
    }

    public override bool isDone()
    {
        return _normalOver;
    }

    protected virtual void runPrepareAction()
    {

    }

    protected virtual void runPrepareOverAction()
    {
 
    }

    protected virtual void runStayAction()
    {
        updateToFinalStatus();
    }

    protected virtual void runOverAction()
    {
        _normalOver = true;
    }

    protected virtual void updatePrepare(float dt)
    {

    }

    protected virtual void updatePrepareOver(float dt)
    {

    }

    protected virtual void updateStay(float dt)
    {

    }

    protected virtual void updateOver(float dt)
    { 

    }

    protected virtual void updateToFinalStatus()
    {
        mainData.saveFood();
    }
}
