/*
 * Reads one unlock condition from a parsed config dictionary: the type name is matched against
 * UnlockConditionType ignoring case, and the level, food id and exp are read as numbers.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One entry of unlockSystem.json "unlock": {"type": "Level"|"FoodId", "level", "foodId", "exp"}.
/// </summary>
public class UnlockConditionConfig
{
    public UnlockConditionType Type { get; private set; }
    public int Level { get; private set; }
    public int FoodId { get; private set; }
    public int Exp { get; private set; }

    public void ReloadConfig(Dictionary<string, object> config)
    {
        // With ignoreCase true, "level" and "LEVEL" both parse. A name that matches no member
        // throws here, before Level, FoodId and Exp are read.
        Type = (UnlockConditionType)Enum.Parse(typeof(UnlockConditionType), DictionaryConvert.stringValue(config, "type"), true);
        Level = DictionaryConvert.intValue(config, "level");
        FoodId = DictionaryConvert.intValue(config, "foodId");
        Exp = DictionaryConvert.intValue(config, "exp");
    }
}
