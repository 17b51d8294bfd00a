/// <summary>
/// One skill definition of a unit, keyed by skill name in DataUtils.unitSkillConfig.
/// </summary>
public class SkillConfigObject
{
}
