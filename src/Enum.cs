/*
 * Shared enums, constant holders and delegate signatures for the game, covering scene and control
 * modes, food, chef, guide, ad and loading states, server error codes and event callbacks. Most
 * enums rely on implicit numbering from zero, so inserting a member in the middle renumbers every
 * member after it. AnimationOption and ChefSkillOption use distinct powers of two, so their values
 * can be combined with bitwise OR without overlapping. Several types deliberately give two names
 * the same value (SceneName, ServerErrorCode, FoodStatus), so those names compare equal and cannot
 * appear as separate case labels in one switch.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Numbering starts at 1, so default(GlobalSceneType), which is 0, matches no named member.
/// </summary>
public enum GlobalSceneType
{
    SceneTypeEdu = 1,                 //教学关
    SceneTypeBattle = 2,              //正常关
    SceneTypeGameOver = 3,            //结束关
}

public enum GlobalControlType
{
    User = 0,       //客户端
    Animation = 1,  //动画暂停客户端
    Guide = 2,      //新手引导动画暂停，客户端
    Loading = 3,    //loading 状态，客户端
    Battle = 4,
}

public enum DateTimeFormatMaxUnit
{
    Auto = 0,
    Week = 1,
    Day = 2,
    Hour = 3,
    Minute = 4,
}

public enum DateTimeFormatType
{
    /// <summary>
    ///  format 时间格式为 day  xxx hour xxx minute xxx second
    /// </summary>
    Normal = 0,

    /// <summary>
    /// format 时间格式为 xx xx xxx xxx (单位空格)
    /// </summary>
    Space,

    /// <summary>
    /// format 时间格式为 xx:xx:xx:xxx (单位冒号)
    /// </summary>
    Colon,

    /// <summary>
    /// Takes the implicit value 3, following Colon at 2.
    /// </summary>
    Clock
}

public enum AudioChannelType
{
    Default,
    Music,
    Ambience,
}

public enum OfflineAniStatus
{
    None = 0,
    Start = 1,
    /// <summary>
    /// Implicitly 2, one past Start.
    /// </summary>
    End,
}

/// <summary>
/// The flags start at bit 1 (GuideUnlockSystem is 2, ChefUnlock is 4), so bit 0 is never used; test
/// a flag with (value &amp; option) != 0, since None is 0.
/// </summary>
public enum AnimationOption
{
    None = 0,
    GuideUnlockSystem = 1 << 1,
    ChefUnlock = 1 << 2,
}

public enum FoodTouchOverStatus
{
    None = 0,       //未触发松手状态
    Move = 1,       //松手后返回拖动状态
    Exchange = 2,   //与其他菜品交换位置
    Compound = 3,   //合成菜品
    Circle = 4,     //菜品停靠循环状态
    Trash = 5,      //放入垃圾桶状态
    RollBack = 6,   //松手后回归原位
}

/// <summary>
/// After Prepare = 1, the members number on implicitly: PrepareOver is 2, Stay is 3 and Over is 4.
/// </summary>
public enum ActivateSkillStatus
{
    None = 0,
    Prepare = 1,    // 预激活
    PrepareOver,    // 预激活后是否触发
    Stay,           // 激活后是否继续
    Over            // 技能效果结束
}


public enum GuideNodeLayerTouchStatus
{
    Normal = 0, Block = 1,
}

public enum AdsStatus
{
    None = 0,       //无状态
    Init = 1,       //初始化状态
    Request = 2,    //请求状态
    Success = 3,    //成功状态
    Failed = 4,     //失败状态
}

/// <summary>
/// No explicit values, so None through Rewarded are 0 to 4 in declaration order.
/// </summary>
public enum AdsPlayStatus
{
    None,           //无状态
    Show,           //广告播放
    ClosedEarly,    //广告提前关闭
    Rejected,       //广告被拒绝
    Rewarded,       //广告完成
}

public enum ChefUIType
{
    Chef = 0, Gourmet = 1
}

public enum NewspaperType
{
    None = 0,   //无状态
    Level = 1,
    Food = 2,    //菜肴状态
}

/// <summary>
/// DB is 1 and PlayerPref follows as 2, so the default value 0 names neither.
/// </summary>
public enum DataSaveType
{
    DB = 1,
    PlayerPref
}

/// <summary>
/// The bits run from 1 &lt;&lt; 1 (Produce, 2) up to 1 &lt;&lt; 10 (ProduceSilverPlate, 1024), so
/// all of them fit easily in the int underlying type.
/// </summary>
public enum ChefSkillOption
{
    None = 0,
    Produce = 1 << 1,   //制作菜（享用特殊食物，享用普通食物，实验台制作）
    Offline = 1 << 2,   //离线
    Buy = 1 <<  3,   //购买
    Upgrade = 1 << 4,//升级
    ProduceReduce = 1 << 5,
    Output = 1 << 6,   //产出
    ProduceGoldPlate = 1 << 7,   //金盘
    Gourmet = 1 << 8,   //食客
    Turntable = 1 << 9, //转盘
    ProduceSilverPlate = 1 << 10//银盘
}

/// <summary>
/// These are plain int constants rather than an enum, so they compare directly against int fields;
/// the aliases below share values, so a switch may list only one name per value.
/// </summary>
public static class FoodStatus
{
    public const int None = 0;       //食物状态，初始状态
    public const int Activate = 1;   //食物拖动状态
    public const int Stay = 2;       //食物停靠状态
    public const int Circle = 3;     //食物循环状态
    /// <summary>
    /// Eatting and FS_NO_CIRCLE both equal Circle (3), and FS_MOVING_SERVE equals Stay (2), so code
    /// cannot tell the aliased states apart.
    /// </summary>
    public const int Eatting = Circle;
    public const int FS_MOVING_SERVE = Stay;
    public const int FS_NO_CIRCLE = Circle;
}

/// <summary>
/// Holds string constants used as lookup keys, so callers share one spelling.
/// </summary>
public static class ObjectKey
{
    public const string gold = "resourceGold";
    public const string exp = "resourceExp";
    public const string gem = "resourceGem";
    public const string food = "food";
    public const string chef = "chef";
    public const string timeProp = "timeProp";
}

public enum GourmetStatus
{
    None = 0,
    Check = 1,
    Prepare = 2, StayPrepare = 3,
    Stay = 4,
    Over = 5,
}

public enum NPCGuideStepStatus
{
    None = 0,
    ShowInPrepare = 1,
    ShowIn = 2,
    ShowTextPrepare = 3,
    ShowText = 4,
    ShowTextEnd = 5,
    ShowOutPrepare = 6,
    ShowOut = 7,
    End = 8,
}

public enum GuideStepStatus
{
    None = 0,
    Start = 1,
    Prepare = 2,
    Process = 3,
    Complete = 4,
}

public enum GesturesType
{
    Left = 0,
    Right = 1,
    Top = 2,
    Down = 3,
    LeftOblique = 4
}

public enum GameStatus
{
    None = 0,
    Prepare = 1,
    Start = 2,
    Progress = 3,
    Stop = 4,
    Over = 5,
}

public enum InterstitialType
{
    Prop = 0,
    Money,
    GoldPlate,
    LineUp,
}

public enum NTPMangerStep
{
    StepNone = 0,
    StepCheckTime = 1,
}

/// <summary>
/// Callback signatures for application, resource, login, subscription, event and rank
/// notifications; many take no arguments and only signal that something changed.
/// </summary>
public delegate void OnApplicationPauseDelegate(bool pauseStatus);
public delegate void OnApplicationFocusDelegate(bool focusStatus);
public delegate void OnChangeResource(int id);
public delegate void OnAppearNewspaper(NewspaperData data);
public delegate void OnAppearGourmet(GourmetConfig gourmetConfig);
public delegate void OnDisappearGourmet(GourmetConfig gourmetConfig);
public delegate void OnPrepareAppearGourmet(GourmetConfig gourmetConfig);
public delegate void OnChangeLevel(int level);
public delegate void OnChangeUserData();
public delegate void OnChangeAdUpgradeFood();
public delegate void OnChangeAdBuyFood();
public delegate void OnChangeInviteCount();
public delegate void OnChangeAddition(float addition);
public delegate void OnChangeMaxFoodId(int maxFood, bool popupWindow);
public delegate void OnFacebookLoginSuccess();
public delegate void OnFacebookLoginFail();
public delegate void OnFacebookLoginEnd();
public delegate void OnFacebookAppRequestResult(FacebookRequestData requestingData);
public delegate void OnLoginEnd();
public delegate void OnStartSubscription(ResourceMultipleData data);
public delegate void OnStopSubscription(ResourceMultipleData data);
public delegate void OnExpireChange(ResourceMultipleData data);
public delegate void OnExpireOver(ResourceMultipleData data);
public delegate void OnEvenUnlockOver();
public delegate void OnEventRefreshOver();
public delegate void OnTurntableRefreshOver();
public delegate void OnTurntableRefreshUpdate();
public delegate void OnEventUnlockUpdate();
public delegate void OnEventRefreshUpdate();
public delegate void OnCompleteUnlockPlateData();
public delegate void OnUnlockChef();
public delegate void OnSelectChef();
public delegate void OnPlayAdResultDelegate(bool result);
public delegate void OnReloadEventStatus();
public delegate void OnUnlockEvent(int eventId);
public delegate void OnMyFriendsUpdate();
public delegate void OnFacebookGetPlayerInfoResult(Dictionary<string, object> userData);
public delegate void OnRemovedFromStageEvent();
// new game
public delegate void OnRankUpdate();
public delegate void OnSelfRankChange(int selfRank);
public delegate void OnRankChange(Dictionary<string, object> rankList);

public delegate void GetUserAvatarResult(Texture texture);

public delegate void GetAvatarTextureResult(Dictionary<string, object> results);

/// <summary>
/// The values are implicit, running from StepNone (0) to StepFinish (10) in the order written, so
/// reordering members changes their numbers.
/// </summary>
public enum LoadingStep
{
    StepNone,
    StepInitSDK,
    StepLoadInitAsset,
    StepShowLabel,
    StepCheckLocalData,
    StepLogin,
    StepCheckGuide,
    StepCheckFacebookFriends,
    StepInitScene,
    StepReplaceScene,
    StepFinish,
}

public enum LoadingStepStatus
{
    /// <summary>
    /// Implicitly 0, 1 and 2, in declaration order.
    /// </summary>
    LoadingStepBegin,
    LoadingStepWaiting,
    LoadingStepComplete,
}

/// <summary>
/// Values are the build indexes. LoadingScene is the Transition scene, the hop TransitionWindow
/// passes through; Game, EducationScene and CookingScene name the main scene.
/// </summary>
public enum SceneName
{
    Start = 0,
    Loading = 1,
    Education = 2,
    /// <summary>
    /// Education, Game, EducationScene and CookingScene all equal 2, so converting 2 back to a name
    /// yields one of them, and which one is not defined; compare by value, not by name string.
    /// </summary>
    Game = 2,
    EducationScene = 2,
    CookingScene = 2,
    Transition = 3,
    /// <summary>
    /// Shares 3 with Transition.
    /// </summary>
    LoadingScene = 3,
}

/// <summary>
/// MESSAGE_DECODE_FAIL is the only negative code; NO_ERROR and SUCCESS are both 0, so either name
/// tests for success.
/// </summary>
public enum ServerErrorCode
{
    MESSAGE_DECODE_FAIL = -1,
    NO_ERROR = 0,
    SUCCESS = 0,
    GOLD_NOT_ENOUGH = 1,
    GOLD_NOT_ENOUGH_TIPS_MENU = 2,
    GEM_NOT_ENOUGH = 3,
    OBJECT_NOT_ENOUGH = 4,
    PLATE_IS_FULL = 5,
    LACK_OF_WAITER = 6,
    ILLEGAL_NAME = 7,
    ADS_NOT_PLAY = 8,
    TURNTABLE_COUNT_NOT_ENOUGH = 9,
}

/// <summary>
/// Each of these one-line enums numbers its members from 0 in the order written.
/// </summary>
public enum PotStatus { Empty, Prepare, CookPrepare, Cook, CookOver, CookReset }

public enum PlateFillType { None, Food, Gourmet, Newspaper }

public enum UnlockConditionType { Level, FoodId }

public enum UnlockSystemType { System, Parent }

public enum RankControllerType { Week }

public enum ShopMenuType { Food, Chef }

public enum WindowAniType { Normal, Small, Middle }

/// <summary>
/// The steps are numbered 0 (None) through 9 (HanderCompleteStep).
/// </summary>
public enum UpdateUserAvatarStep
{
    None,
    CheckPlatformUserPictureStep,
    DoPlatformDownUserPictureStep,
    LoadUserPictureStep,
    RetryLoadUserPictureStep,
    CheckUserPictureUploadStep,
    DoUserPictureUploadStep,
    CheckCanUpdateAvatarStep,
    DoUpdateAvatarStep,
    HanderCompleteStep,
}

public enum EntranceAnimeStatus { None, Prepare, Move, Over }

public enum RightPlayedStatus { None, ShowInStart, ShowInEnd, LeaveStart, LeaveEnd }

public enum FoodCircleNodeStatus { Food, Plate }

public enum CityListDropDownType { ShowUp, ShowDown }

/// <summary>
/// Resource ids of ResourceDataHandler (0 is the running gold total, events use 2 + event id).
/// </summary>
public enum ObjectType { Gold = 1, Gem = 2 }

/// <summary>
/// Enum initializers must be constant expressions, so both values are compile-time constants taken
/// from ResourceMultipleData.
/// </summary>
public enum MutipleType { Gold = ResourceMultipleData.Gold, Speed = ResourceMultipleData.Speedup }

/// <summary>
/// The cast turns ObjectType.Gold into its number, so Resource_Gold is 1.
/// </summary>
public enum StandardResourceType { Resource_Gold = (int)ObjectType.Gold }

/// <summary>
/// This enum has a single member, so the default value 0 is always Production.
/// </summary>
public enum ClientEnv { Production }

public enum Lowercase { None }
