using System.Collections.Generic;

/// <summary>
/// The player's level and experience. The level table is user.json "config"."levels": level ->
/// {"needExp"}, the experience that level needs to reach the next; its entry count is the max level.
/// </summary>
public class GameUserData
{
    public int userLevel { get; private set; }
    public double exp { get; private set; }
    public int MaxUserLevel { get; private set; }

    private Dictionary<string, object> _levels = new Dictionary<string, object>();

    public void ReloadConfig(Dictionary<string, object> config)
    {
        _levels = DictionaryConvert.dictionaryValue(config, "levels") ?? new Dictionary<string, object>();
        MaxUserLevel = _levels.Count;
    }

    public void ReloadData(Dictionary<string, object> data)
    {
        userLevel = DictionaryConvert.intValue(data, "level", 1);
        exp = DictionaryConvert.doubleValue(data, "exp", 0);
    }

    /// <summary>
    /// Adds experience, raising the level while it covers the need; false at the max level, where
    /// nothing is added.
    /// </summary>
    public bool UserAddExp(double add, ref int level, ref double exp)
    {
        if (level >= MaxUserLevel)
        {
            return false;
        }
        exp += add;
        while (level < MaxUserLevel)
        {
            var needExp = DictionaryConvert.doubleValue(DictionaryConvert.dictionaryValue(_levels, level.ToString()), "needExp");
            if (exp < needExp)
            {
                break;
            }
            exp -= needExp;
            level++;
        }
        if (level >= MaxUserLevel)
        {
            exp = 0;
        }
        return true;
    }

    public Dictionary<string, object> toDictionary()
    {
        return new Dictionary<string, object> { { "level", userLevel }, { "exp", exp } };
    }
}
