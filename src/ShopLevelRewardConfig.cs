/// <summary>
/// Maps one player level to a reward id for shop products.
/// </summary>
public class ShopLevelRewardConfig
{
    /// <summary>
    /// 大亨等级
    /// </summary>
    /// <value>The level.</value>
    public int Level
    {
        get;
        set;
    }

    /// <summary>
    /// 礼包 Id 
    /// </summary>
    /// <value>The reward identifier.</value>
    public int RewardId
    {
        get;
        set;
    }

}
