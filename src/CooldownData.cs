using System.Collections.Generic;

/// <summary>
/// 冷却数据
/// </summary>
public class CooldownData
{
    /// <summary>
    /// 构造方法
    /// </summary>
    public CooldownData()
    {
    }

    /// <summary>
    /// 冷却时间
    /// </summary>
    public int cooldown { get; set; }

    /// <summary>
    /// 冷却中
    /// </summary>
    public bool cooldowning { get; set; }

    /// <summary>
    /// 加载数据
    /// </summary>
    public void ReloadData(Dictionary<string, object> data)
    {
        // Both values are read from the given dictionary on every reload, replacing the previous
        // cooldown and cooldown-state values.
        this.cooldown = data.intValue("cooldown");
        this.cooldowning = data.boolValue("cooldowning");
    }
}
