/// <summary>
/// One running skill of a unit, driven by its SkillManager.
/// </summary>
public class SkillInterval
{
    /// <summary>
    /// Set by startWithUnit and cleared by stop; the three properties below read through it, so
    /// they throw before start or after stop.
    /// </summary>
    public Unit unit { get; private set; }
    public string tag;
    /// <summary>
    /// When set, SkillManager.midUpdate stops and removes the skill once isDone returns true.
    /// </summary>
    public bool needRemove;

    public EducationData mainData { get { return unit.mainData; } }
    public EducationUI.EducationNode mainNode { get { return unit.mainNode; } }
    public UnitManager unitMgr { get { return unit.unitMgr; } }

    public virtual void startWithUnit(Unit unit)
    {
        this.unit = unit;
    }

    public virtual void update(float dt)
    {
    }

    public virtual void stop()
    {
        unit = null;
    }

    /// <summary>
    /// The base returns false, so a skill that doesn't override this is never removed by midUpdate.
    /// </summary>
    public virtual bool isDone()
    {
        return false;
    }

    public virtual void startCircle()
    {
    }

    public virtual void stopCircle()
    {
    }

    public virtual void onClick()
    {
    }

    public virtual void updatePosition()
    {
    }
}
