/*
 * Computes the player's social bonus, a float that stays zero until a social account is bound.
 * Once bound, it equals the configured binding bonus plus a per-invite bonus, with invites capped
 * at the configured maximum. Config values are copied out in OnLoadConfig. OnLoadUserData restores
 * the invite count and like flag, computes the bonus and subscribes to friend-list updates, which
 * RemoveDelegate undoes.
 */
using System.Security.Authentication;


public sealed class FacebookAdditionDataHandler : DataHandler<FacebookAdditionDataHandler>
{
    public event OnChangeAddition ChangeAdditionEvent;
    
    public FacebookAdditionConfigRoot ConfigRoot { get; private set;}
    //用来确保在normalspot里调用IntersitalAd 禁止聊天
    public static bool IsFacebookGetChef = false;
    public int InviteCount = 0;
    
    public int InviteMaxCount = 0;
        
    private float _addition;
    /// <summary>
    /// The setter raises ChangeAdditionEvent on every assignment, even when the value is unchanged.
    /// </summary>
    public float Addition
    {
        get { return _addition;}
        set
        {
            _addition = value;
            if (ChangeAdditionEvent != null)
            {
                ChangeAdditionEvent(_addition);
            }
        }
    }
    
    public float BindingAddition;

    public float InviteAddition;
    
    public ObjectKeyCount LikeObjectKeyCount;
    
    public bool GetFacebookLikeRwardStatus = false;

    protected override void OnInit()
    {
        _configRelativeURL = "facebookAddition.bytes";
        _tableName = "facebookAddition";
        isProtobuf = true;
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        ConfigRoot = FacebookAdditionConfigRoot.Parser.ParseFrom(textAsset.bytes);
        InviteMaxCount = ConfigRoot.Config.InviteMaxCount;
        BindingAddition = ConfigRoot.Config.BindingAddition;
        InviteAddition = ConfigRoot.Config.InviteAddition;
        
        LikeObjectKeyCount = ConfigHandler<RewardDataHandler>.Instance.GetFirstReward(ConfigRoot.Config.LikeRewardId);
        // 分享奖励。
        FoodShareObjectKeyCount = ConfigHandler<RewardDataHandler>.Instance.GetFirstReward(ConfigRoot.Config.FoodShareRewardId);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();

        InviteCount = DictionaryConvert.intValue(_userData, "inviteCount", 0);
        
        Addition = CountAddition();

        GetFacebookLikeRwardStatus = DictionaryConvert.boolValue(_userData, "clickLike");

        DataHandler<FacebookManager>.Instance.MyFriendsUpdateEvent += UpdateInviteCount;

    }

    public void UpdateAddition()
    {
        Addition = CountAddition();
    }

    public override void RemoveDelegate()
    {
        DataHandler<FacebookManager>.Instance.MyFriendsUpdateEvent -= UpdateInviteCount;
        // Drops all ChangeAdditionEvent subscribers; ChangeInviteCountEvent subscribers are kept.
        ChangeAdditionEvent = null;
    }

    /// <summary>
    /// Example: with BindingAddition 0.1, InviteAddition 0.05 and InviteCount 4 under a cap of 10,
    /// a bound account gives 0.1 + 0.2 = 0.3, and an unbound one gives 0.
    /// </summary>
    private float CountAddition()
    {
        float addition = 0;
        
        
        if (DataHandler<UserBaseDataHandler>.Instance.CheckBindSocial())
        {
            addition += BindingAddition;
            
            addition += GetInviteCountAddition(InviteCount);
        }
            
        return addition;
    }
    
    public event OnChangeInviteCount ChangeInviteCountEvent;
    public void UpdateInviteCount()
    {
        var count = DataHandler<FacebookManager>.Instance.MyFriends.Count;
        UpdateInviteCount(count);
    }

    public void UpdateInviteCount(int count)
    {
        // The count is capped at InviteMaxCount and stored only when it rises, so a shrinking
        // friend list never lowers the saved count or the bonus. ChangeInviteCountEvent fires on
        // every call, whether or not the count changed.
        int inviteCount = count >= InviteMaxCount ? InviteMaxCount : count;
        
        if (inviteCount > InviteCount)
        {
            SetUserData("inviteCount", inviteCount);
            InviteCount = inviteCount;
            Addition = CountAddition();
        }
        
        if (ChangeInviteCountEvent != null)
        {
            ChangeInviteCountEvent();
        }
        
    }
    public float GetInviteCountAddition(int inviteCount)
    {
        float addition = 0;
        if (inviteCount==0)
        {
            return addition;
        }
        
        // Clamps to the config maximum again, so callers may pass any count; ConfigRoot must
        // already be parsed by OnLoadConfig.
        if (inviteCount>= ConfigRoot.Config.InviteMaxCount)
        {
            inviteCount = ConfigRoot.Config.InviteMaxCount;
        }

        addition = inviteCount * ConfigRoot.Config.InviteAddition;
        
        return addition;
    }

    public void UpdateLikeRewardStatus(bool like)
    {
        _userData["clickLike"] = like;
        GetFacebookLikeRwardStatus = like;
        // Saved at once rather than waiting for the next cache save.
        SaveUserData();
    }
    
    // 获取菜品分享的奖励信息。
    public ObjectKeyCount FoodShareObjectKeyCount;
}
