using System;
using System.Collections.Generic;

/// <summary>
/// Runs a unit's skills, one per tag, in the order they were triggered. A skill triggered with
/// needRemove is stopped and dropped once it is done.
/// </summary>
public class SkillManager
{
    private readonly List<SkillInterval> _skills = new List<SkillInterval>();

    public Unit unit;

    public SkillManager(Dictionary<string, SkillConfigObject> skillConfigPlist)
    {
    }

    /// <summary>
    /// type is the skill's class name. An existing skill with the same tag is kept, or replaced
    /// when needReset is set.
    /// </summary>
    public void triggerSkillInterval(string type, string tag, bool needReset, Dictionary<string, object> parameters, int index, bool needRemove)
    {
        SkillInterval old = _skills.Find(s => s.tag == tag);
        if (old != null)
        {
            if (!needReset)
            {
                return;
            }
            removeSkill(old);
        }
        SkillInterval skill = SingletonData<DataUtils>.Instance.getObject<SkillInterval>(type);
        skill.tag = tag;
        skill.needRemove = needRemove;
        _skills.Add(skill);
        skill.startWithUnit(unit);
    }

    public void removeSkillByTag(string tag)
    {
        SkillInterval skill = _skills.Find(s => s.tag == tag);
        if (skill != null)
        {
            removeSkill(skill);
        }
    }

    private void removeSkill(SkillInterval skill)
    {
        _skills.Remove(skill);
        skill.stop();
    }

    // Skills may add, remove or stop skills while they run, so each pass walks a copy.
    private void each(Action<SkillInterval> action)
    {
        foreach (SkillInterval skill in _skills.ToArray())
        {
            if (_skills.Contains(skill))
            {
                action(skill);
            }
        }
    }

    public void update(float dt)
    {
        each(s => s.update(dt));
    }

    public void midUpdate(float dt)
    {
        each(s =>
        {
            if (s.needRemove && s.isDone())
            {
                removeSkill(s);
            }
        });
    }

    public void stop()
    {
        each(removeSkill);
    }

    public void startCircle()
    {
        each(s => s.startCircle());
    }

    public void stopCircle()
    {
        each(s => s.stopCircle());
    }

    public void onClick()
    {
        each(s => s.onClick());
    }

    public void updatePosition()
    {
        each(s => s.updatePosition());
    }
}
