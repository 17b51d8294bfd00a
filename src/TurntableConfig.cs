/*
 * Turntable rules parsed from one config dictionary. Plain counts and the refresh time are copied.
 * rewardSequence becomes an int array used in order. rewardRandom is expanded into a weighted id
 * pool where each id repeats count times. Each entry of reward becomes an array of reward lists
 * for ids minId to maxId. TurntableData picks from rewardSequenceList first and then from the
 * pool, then indexes rewardList by reward id and food tier.
 */
using System.Collections.Generic;

public class TurntableConfig
{
  public TurntableConfig()
  {
  }

  /// <summary>
  /// 初始次数
  /// </summary>
  public int initCount { get; private set; }
  /// <summary>
  /// 次数上限
  /// </summary>
  public int limitCount { get; private set; }
  /// <summary>
  /// 带来次数时间
  /// </summary>
  public int refreshTime { get; private set; }
  /// <summary>
  /// 金币/钻石ID
  /// </summary>
  public int costId { get; private set; }

  /// <summary>
  /// 顺序奖励信息
  /// </summary>
  public List<object> rewardSequence { get; private set; }
  /// <summary>
  /// 随机奖励信息
  /// </summary>
  public List<object> rewardRandom { get; private set; }

  /// <summary>
  /// 奖励信息
  /// </summary>
  public Dictionary<string, object> reward { get; private set; }


  /// <summary>
  /// 消耗信息
  /// </summary>
  public List<ObjectKeyCount> costList { get; private set; }

  /// <summary>
  /// 顺序奖励信息列表
  /// </summary>
  public int[] rewardSequenceList { get; private set; }

  /// <summary>
  /// 随机奖励信息列表
  /// </summary>
  public List<int> rewardRandomList { get; private set; }

  /// <summary>
  /// 奖励列表
  /// </summary>
  public Dictionary<int, List<ObjectKeyCount>[]> rewardList;

  /// <summary>
  /// 重载配置
  /// </summary>
  public void reloadConfig(Dictionary<string, object> config)
  {
    this.initCount = DictionaryConvert.intValue(config, "initCount", 0);
    this.limitCount = DictionaryConvert.intValue(config, "limitCount", 0);
    this.refreshTime = DictionaryConvert.intValue(config, "refreshTime", 0);
    this.costId = DictionaryConvert.intValue(config, "costId", 0);
    // The loops below walk these values directly, so the config must contain rewardSequence,
    // rewardRandom and reward.
    this.rewardSequence = DictionaryConvert.listValue(config, "rewardSequence", null);
    this.rewardRandom = DictionaryConvert.listValue(config, "rewardRandom", null);
    this.reward = DictionaryConvert.dictionaryValue(config, "reward", null);

    // Resolved from costId each time the config is reloaded.
    this.costList = ConfigHandler<CostDataHandler> .Instance.GetCostList (this.costId);


    List<int> tempIntList = new List<int>();
    foreach(object item in this.rewardSequence)
    {
      // Entries that don't convert become 0.
      tempIntList.Add(ObjectConvert.toInt(item, 0));
    }
    this.rewardSequenceList = tempIntList.ToArray();

    // Weighted pool: entries {id 3, count 2} and {id 5, count 1} give [3,3,5]. A count of 0 or
    // less adds nothing.
    this.rewardRandomList = new List<int>();
    foreach(object item in this.rewardRandom)
    {
      Dictionary<string, object> tempRewardRandomConfig = ObjectConvert.toDictionary(item, null);
      int tempRewardId = DictionaryConvert.intValue(tempRewardRandomConfig, "id", 0);
      int tempCount = DictionaryConvert.intValue(tempRewardRandomConfig, "count", 0);
      for(int index = 0;index < tempCount;index++)
      {
        this.rewardRandomList.Add(tempRewardId);
      }
    }


    // The reward map is rebuilt on each reload.
    rewardList = new Dictionary<int, List<ObjectKeyCount>[] > ();
    foreach(var pair in this.reward)
    {
      List<List<ObjectKeyCount>> tempList = new List<List<ObjectKeyCount>>();
      Dictionary<string, object> tempRewardConfig = ObjectConvert.toDictionary(pair.Value, null);
      int tempMinId = DictionaryConvert.intValue(tempRewardConfig, "minId", 0);
      int tempMaxId = DictionaryConvert.intValue(tempRewardConfig, "maxId", 0);
      // The range is inclusive: minId 101 to maxId 103 gives three lists. If maxId is below minId
      // the array is empty.
      for(int id = tempMinId;id <= tempMaxId;id++)
      {
        tempList.Add(ConfigHandler<RewardDataHandler>.Instance.GetRewardList(id));
      }
      // Keys are converted to int; two keys that convert to the same int keep the later one.
      rewardList[ObjectConvert.toInt(pair.Key, 0)] = tempList.ToArray();
    }    
  }
}
