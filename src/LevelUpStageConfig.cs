/*
 * Holds the required exp and reward list for one level stage, loaded from a config's needExp and
 * rewardId. It also flags whether the rewards include gems or gold.
 */
using System.Collections.Generic;

/// <summary>
/// 升级奖励阶段配置
/// </summary>
public class LevelUpStageConfig
{
    public List<ObjectKeyCount> rewards;
    public bool existGem;
    public bool existGold;
    public double exp;
    public int level;

    public LevelUpStageConfig()
    {
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    public void ReloadConfig(int level, Dictionary<string, object> config)
    {
        this.level = level;
        this.exp = config.doubleValue("needExp");
        var rewardId = config.intValue("rewardId");
        this.rewards = ConfigHandler<RewardDataHandler>.Instance.GetRewardList(rewardId);
        // The flags are only ever set to true and never reset, so they carry over if ReloadConfig
        // runs again on the same object.
        foreach (var objData in this.rewards)
        {
            if (objData.Key == "resourceGem")
            {
                this.existGem = true;
            }

            if (objData.Key == "resourceGold")
            {
                this.existGold = true;
            }
        }
    }
}
