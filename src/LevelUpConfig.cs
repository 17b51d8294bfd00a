/*
 * Counts, for one player level, how many unlockable systems open at that level. ReloadConfig walks
 * the unlock-system configs recursively. Each Level-condition match that is not hidden is tallied
 * in rewards, keyed by the system's key, or by the parent's key for children of a Parent config.
 */
using System.Collections.Generic;

/// <summary>
/// 升级奖励配置
/// </summary>
public class LevelUpConfig
{
    public int level { get; private set; }

    public Dictionary<string, int> rewards { get; private set; }

    public LevelUpConfig()
    {
        this.rewards = new Dictionary<string, int>();
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    public void ReloadConfig(int level)
    {
        this.level = level;
        // rewards is not cleared here, so calling ReloadConfig again adds to the existing counts.
        this.checkUnlockSystemConfig(DataHandler<UnlockSystemDataHandler>.Instance._unlockSystemConfigs);
    }

    /// <summary>
    /// 检查解锁系统数据
    /// </summary>
    /// <param name="configs"></param>
    /// <param name="str"></param>
    private void checkUnlockSystemConfig(Dictionary<string, UnlockSystemConfig> configs, string str = null)
    {
        foreach (var config in configs)
        {
            var systemConfig = config.Value;
            var systemKey = systemConfig.Key;
            // The Parent check comes before the HideUnlockUI check, so the children of a hidden
            // parent are still counted.
            if (systemConfig.Type == UnlockSystemType.Parent)
            {
                this.checkUnlockSystemConfig(systemConfig.Configs, systemKey);
                continue;
            }
    
            if (systemConfig.HideUnlockUI)
            {
                continue;
            }
    
            if (systemConfig.UnlockConditionConfig.Type != UnlockConditionType.Level)
            {
                continue;
            }
    
            if (systemConfig.UnlockConditionConfig.Level == level)
            {
                // Children are counted under their parent's key. For example, a Parent with two
                // child systems that unlock at this level yields rewards[parentKey] = 2.
                var tempKey = str == null ? systemKey : str;
                var currentElement = 0;
                this.rewards.TryGetValue(tempKey, out currentElement);
                this.rewards[tempKey] = currentElement + 1;
            }
        }
    }
}
