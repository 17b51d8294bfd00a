/*
 * Parses reward settings from the protobuf file reward.bytes into ConfigRoot and looks rewards up
 * by id. OnLoadConfig has to run first, because every lookup reads ConfigRoot.Config.
 */
using System.Collections.Generic;
using UnityEngine;
using Google.Protobuf.Collections;

public sealed class RewardDataHandler : ConfigHandler<RewardDataHandler> {

    public RewardConfigRoot ConfigRoot { get; private set; }

    protected override void OnInit() {
        isProtobuf = true;
        _configRelativeURL = "reward.bytes";
    }

    protected override void OnLoadConfig(TextAsset textAsset) {
        base.OnLoadConfig(textAsset);

        ConfigRoot = RewardConfigRoot.Parser.ParseFrom(textAsset.bytes);
    }

    /// <summary>
    /// 取得第一次獎勵
    /// </summary>
    /// <param name="rewardId"></param>
    /// <returns></returns>
    public ObjectKeyCount GetFirstReward(int rewardId) {
        // The first reward comes from the same direct map lookup as GetRewardConfig.
        return GetRewardConfig(rewardId).FirstReward;
    }

    /// <summary>
    /// 获取奖励列表
    /// </summary>
    /// <param name="rewardId"></param>
    /// <returns></returns>
    public List<ObjectKeyCount> GetRewardList(int rewardId) {
        // Like GetRewardConfig, this indexes the map directly, so rewardId must be present in the
        // loaded config.
        return ConfigRoot.Config[rewardId].List.toList();
    }

    /// <summary>
    /// 獲取所有獎勵
    /// </summary>
    /// <returns></returns>
    public MapField<int, RewardConfig> GetRewardConfigs() {
        return ConfigRoot.Config;
    }

    /// <summary>
    /// 獲取獎勵設定
    /// </summary>
    /// <param name="rewardId"></param>
    /// <returns></returns>
    public RewardConfig GetRewardConfig(int rewardId) {
        return ConfigRoot.Config[rewardId];
    }
}
