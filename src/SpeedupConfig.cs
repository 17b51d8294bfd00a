/*
 * Holds speedup settings read from a config dictionary. The properties stay at their defaults (0
 * or null) until ReloadConfig runs. Missing keys fall back to interval 30, rate 2 and
 * upperLimitTime 0.
 */
using System.Collections.Generic;

public class SpeedupConfig
{
  public const float DefaultInterval = 30.0f;
  public const float DefaultRate = 2.0f;
 

  public SpeedupConfig()
  {
  }

  public Dictionary<string, object> Config { get; private set; }

  /// <summary>
  /// 间隔
  /// </summary>
  public float interval { get; private set; }
  /// <summary>
  /// 加速比率
  /// </summary>
  public float rate { get; private set; }

  public List<ObjectKeyCount> costList { get; private set; }

  public float upperLimitTime { get; private set; }

  /// <summary>
  /// 重载配置
  /// </summary>
  public void ReloadConfig(Dictionary<string, object> config)
  {
    // The raw dictionary is kept alongside the parsed values.
    this.Config = config;

    this.interval = DictionaryConvert.floatValue (this.Config, "interval", DefaultInterval);
    this.rate = DictionaryConvert.floatValue (this.Config, "rate", DefaultRate);
    // A missing costId asks the cost handler for id 0.
    this.costList = ConfigHandler<CostDataHandler> .Instance.GetCostList (DictionaryConvert.intValue (this.Config, "costId", 0));
    this.upperLimitTime = DictionaryConvert.floatValue(this.Config, "upperLimitTime", 0);
  }
}
