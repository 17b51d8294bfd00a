
/// <summary>
/// Models a timed multiplier that counts down and expires. multiple reads as 1 whenever the
/// multiplier is not perpetual and has expired, and a new instance starts expired. update subtracts
/// frame time from remainTime, and on reaching zero marks the multiplier expired and raises
/// onExpireOver; perpetual multipliers ignore update. setExpireTime turns an absolute time into a
/// remaining time. setRemainTime caps a positive time at remainUpperLimitTime when that is above 0,
/// recomputes expireTime from the current NTP time, sets expireChanged only when the expired state
/// flips, and always raises onExpireChange.
/// </summary>
public class ResourceMultipleData
{
    public const int Gold = 1;
    public const int Speedup = 2;
    private float _multiple;
    public float multiple { get => (!isPerpetual && isExpired) ? 1f : _multiple; set => _multiple = value; }
    public double remainTime;
    public double remainUpperLimitTime;
    public double expireTime { get; private set; }

    public bool isExpired;
    public bool isPerpetual;
    public bool expireChanged { get; private set; }

    public int type;
    public string module;

    public ResourceMultipleData() { isExpired = true; }

    public event OnExpireChange onExpireChange;
    public event OnExpireOver onExpireOver;

    public void update(float dt)
    {
        if(isPerpetual)
        {
            return;
        }

        if(!isExpired)
        {
            remainTime -= dt;

            if(remainTime <= 0)
            {
                expireChanged = true;
                isExpired = true;
                if(onExpireOver != null)
                {
                    onExpireOver(this);
                }
            }
        }
    }

    public void setExpireTime(double time)
    {
        double now = NTPManger.Instance.doubleTime;
        this.expireTime = time;
        setRemainTime(expireTime - now);
    }

    public void addRemainTime(double time)
    {
        setRemainTime(remainTime + time);
    }

    public void setRemainTime(double time)
    {
        bool isExpired = this.isExpired;
        double now = NTPManger.Instance.doubleTime;

        if(time <= 0)
        {
            this.expireTime = now;
            this.remainTime = 0;
            this.isExpired = true;
        }
        else
        {
            if (remainUpperLimitTime > 0)
            {
                time = Mathd.Min(time, remainUpperLimitTime);
            }
            this.remainTime = time;
            this.expireTime = now + remainTime;
            this.isExpired = false;
        }

        this.expireChanged = this.isExpired != isExpired;

        if (onExpireChange != null)
        {
            onExpireChange(this);
        }
    }
}
