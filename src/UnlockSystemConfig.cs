/*
 * Reads one unlock system and, through the same method, every nested child system into a tree
 * keyed by child key. The unlock condition is not stored: each read of UnlockConditionConfig looks
 * UnlockId up in UnlockSystemDataHandler.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One system of unlockSystem.json "config": {"type": "System"|"Parent", "unlockId" (a key of
/// "unlock"), "hideUnlockUI", "triggerGuide", "configs": {child key: same shape}}.
/// </summary>
public class UnlockSystemConfig
{
    /// <summary>
    /// ReloadConfig never sets Key. A parent sets it on each child, so a top-level config keeps
    /// whatever Key it already had.
    /// </summary>
    public string Key;
    public UnlockSystemType Type { get; private set; }
    public int UnlockId { get; private set; }
    public bool HideUnlockUI { get; private set; }
    public bool TriggerGuide { get; private set; }
    public Dictionary<string, UnlockSystemConfig> Configs { get; private set; }

    public UnlockConditionConfig UnlockConditionConfig
    {
        // The lookup runs on every read, so it reflects the handler's current conditions.
        get { return DataHandler<UnlockSystemDataHandler>.Instance.GetUnlockConditionConfig(UnlockId); }
    }

    public void ReloadConfig(Dictionary<string, object> config)
    {
        Type = (UnlockSystemType)Enum.Parse(typeof(UnlockSystemType), DictionaryConvert.stringValue(config, "type"), true);
        UnlockId = DictionaryConvert.intValue(config, "unlockId");
        HideUnlockUI = DictionaryConvert.boolValue(config, "hideUnlockUI");
        TriggerGuide = DictionaryConvert.boolValue(config, "triggerGuide");
        // A new dictionary is made on each reload, so children no longer in the data are dropped,
        // not merged.
        Configs = new Dictionary<string, UnlockSystemConfig>();
        var children = DictionaryConvert.dictionaryValue(config, "configs");
        if (children != null)
        {
            foreach (var pair in children)
            {
                var child = new UnlockSystemConfig();
                child.Key = pair.Key;
                // The child's Key is set before its own children are read, and nesting goes as
                // deep as the data does.
                child.ReloadConfig(ObjectConvert.toDictionary(pair.Value));
                Configs.Add(pair.Key, child);
            }
        }
    }

    public UnlockSystemConfig GetChildSystemConfig(string id)
    {
        // null is passed as the fallback for an id that has no child.
        return DictionaryConvert.objectValue(Configs, id, null);
    }
}
