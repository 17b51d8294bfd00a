/// <summary>
/// 报纸状态
/// </summary>
public class NewspaperStatus
{
    /// <summary>
    /// 没有
    /// </summary>
    public const int None = 0;
    
    /// <summary>
    /// 未解锁
    /// </summary>
    public const int Lock = 1;
    
    /// <summary>
    /// 解锁
    /// </summary>
    public const int Unlock = 2;
    
    /// <summary>
    /// 阅读完毕
    /// </summary>
    public const int Close = 3;

    public const int Recommend = Unlock;
}
