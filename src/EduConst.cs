/// <summary>
/// Holds constants only, with no behaviour: integer ids for UI elements, string keys for modules,
/// scenes and notifications, and string event names, parameter keys and values for in-app event
/// reporting. Within each class every value is distinct, so code comparing against them can tell
/// any two apart. A new constant needs a value not already used in its class.
/// </summary>
public class EduUI
{
    /// <summary>
    /// The ids run from 1 to 11 with no gaps, and no constant here uses 0.
    /// </summary>
    public const int Output = 1;
    public const int ResourceGold = 2;
    public const int ResourceGem = 3;
    public const int BuyButton = 4;
    public const int Lv = 5;

    public const int Chef = 6;
    public const int RightButton = 7;
    public const int SpeedButton = 8;

    public const int Event = 9;

    public const int Collect = 10; //采集

    public const int ReloadName = 11;
}

/// <summary>
/// Each module key is the constant's own name with its first letter lowered, for example
/// FacebookAddition gives "facebookAddition".
/// </summary>
public class EduModule
{
    public const string User = "user";
    public const string UnlockSystem = "unlockSystem";
    public const string Resource = "resource";
    public const string Plate = "plate";  //餐盘
    public const string Food = "food";  //菜
    public const string Guide = "guide";
    public const string Speedup = "speedup";   //加速（在线）
    public const string Offline = "offline";
    public const string Chef = "chef";
    public const string Shop = "shop";
    public const string Subscription = "subscription";
    public const string Gourmet = "gourmet";
    public const string FacebookAddition = "facebookAddition";//facebook
    public const string Event = "event";
    public const string Collect = "collect";
    public const string Newspaper = "newspaper";
    public const string Ads = "ads";
    public const string Stat = "stat";
    public const string TimeProp = "timeProp";
    public const string Turntable = "turntable";

    public const string PiggyBank = "piggyBank";
}

/// <summary>
/// "event" is the same string as EduModule.Event, so the string alone does not tell which of the
/// two is meant.
/// </summary>
public class EduScene
{
    public const string Main = "main";
    public const string Event = "event";
}

/// <summary>
/// Every notification's value is exactly its constant's name, so a posted string maps straight back
/// to the constant that produced it.
/// </summary>
public class EducationNotification
{
    public const string QuickBuyNotification = "QuickBuyNotification";

    public const string SpeedBtnNotification = "SpeedBtnNotification";
    public const string ShopBtnNotification = "ShopBtnNotification";

    #region food
    public const string FoodCompoundSuccessNotification = "FoodCompoundSuccessNotification";
    public const string FoodStartDragNotification = "FoodStartDragNotification";
    public const string FoodStopDragNotification = "FoodStopDragNotification";
    public const string FoodStartCircleNotification = "FoodStartCircleNotification";
    public const string FoodStartStayNotification = "FoodStartStayNotification";
    public const string FoodGetCirleOutputNotification = "FoodGetCirleOutputNotification";
    public const string FoodActivatePrepareOverNotification = "FoodActivatePrepareOverNotification";
    public const string FoodActivateStayNotification = "FoodActivateStayNotification";
    #endregion

    public const string PropWindowTapGemNotification = "PropWindowTapGemNotification";
    public const string ShopWindowTapChefGemNotification = "ShopWindowTapChefGemNotification";
    public const string ShopWindowBuyFoodSuccessNotification = "ShopWindowBuyFoodSuccessNotification";
    public const string ShopWindowBuyChefSuccessNotification = "ShopWindowBuyChefSuccessNotification";
    public const string ShopWindowBuyChefFailNotification = "ShopWindowBuyChefFailNotification";

    public const string GoEventSceneNotification = "GoEventSceneNotification";
    public const string GoEventWindowNotification = "GoEventWindowNotification";

    #region Turntable
    public const string TurntableBtnNotification = "TurntableBtnNotification";
    public const string TurntableWindowTapGemNotification = "TurntableWindowTapGemNotification";
    #endregion

}

/// <summary>
/// Three groups follow in order: event names, then parameter keys, then value strings for buttons,
/// ads, currency, social types and scenes. Most event names and keys carry an af_ prefix;
/// screen_view, screen_name and the value strings do not.
/// </summary>
public class CustomInAppEvents
{
    public const string CLICK_BUTTON = "af_click_button";
    public const string ALIVE_TIME = "af_alive_time";
    public const string EVENT_LEVEL_ACHIEVED = "af_event_level_achieved";
    public const string SCREEN_VIEW = "screen_view";
    public const string AD_VIEW = "af_ad_view";
    public const string POPUP = "af_popup";
    public const string SUBSCRIBE = "af_subscribe";
    public const string BINDING = "af_binding";
    public const string COMPOUNDFOOD = "af_compound_food";
    public const string TRACKSCENE = "af_track_scene";
    
    public const string BUTTON_NAME="af_button_name";
    public const string TIME="af_time";
    public const string EVENT_ID= "af_event_id";
    public const string SCREEN_NAME="screen_name";
    public const string AD_TYPE = "af_adrev_ad_type";
    public const string AD_SCENE= "af_ad_scene";
    public const string VIEW ="af_view";
    public const string IS_FREE_TRIAL="af_is_free_trial";
    public const string SOCIAL_TYPE="af_social_type";
    public const string SCENE="af_scene";

    /// <summary>
    /// Button name values carry no af_ prefix.
    /// </summary>
    public const string START_TRIAL_BUTTON="start_trial";
	public const string QUICK_BUY_BUTTON="quick_buy";

	public const string MENU_CLICK_BUTTON="menu_click";
    public const string STARTERCHEFPACK_CLICK_BUTTON="starterchefpack_click";
    public const string ADVANCEDCHEFPACK_CLICK_BUTTON="advancedchefpack_click";
    //AD//
    public const string Ad_OFFLINE_CLICK_BUTTON="ad_offline_click";
    public const string Ad_GOURMET_PLATE_CLICK_BUTTON="ad_gourmet_plate_click";
    public const string Ad_GOURMET_MULTIPLE_CLICK_BUTTON="ad_gourmet_multiple_click";
    public const string Ad_SHOP_FREE_CLICK_BUTTON="ad_shop_free_click";
    public const string Ad_SHOP_UPGRADE_CLICK_BUTTON="ad_shop_upgrade_click";
    public const string Ad_SPEED_MULTIPLE_CLICK_BUTTON="ad_speed_multiple_click";
    public const string Ad_TURNTABLE_CLICK_BUTTON="ad_turntable_click";

    //Scene
    public const string AD_REWARDED_VIDEO="rewarded_video";
    /// <summary>
    /// "USD" is the ISO 4217 code for the US dollar.
    /// </summary>
    public const string AD_USD = "USD";
    public const string SOCIAL_FACEBOOK = "facebook";
    public const string SOCIAL_WEIXIN = "weixin";
    /// <summary>
    /// Scene values; SCENE_TURNTABLE has the same text as EduModule.Turntable.
    /// </summary>
    public const string SCENE_OFFLINE_EARNINGS="offline_earnings";
    public const string SCENE_INTERNET_STAR_PLATE="internet_star_plate";
    public const string SCENE_INTERNET_STAR_2X="internet_star_2x";
    public const string SCENE_BUY_DISH="buy_dish";
    public const string SCENE_UPGRADE_DISH_AFTER_BUY="upgrade_dish_after_buy";
    public const string SCENE_SPEED_UP_WAITRESS="speed_up_waitress";
    public const string SCENE_TURNTABLE="turntable";
    public const string SHARE_NEW_FOOD="share_new_food";
    public const string MAIN_SCENE_INVITE_FRIEND="main_scene_invite_friend";
    public const string CHEF_LIST_INVITE_FRIEND="chef_list_invite_friend";
    /// <summary>
    /// Progress markers for the entrance animation and for guide steps 1 and 3; no constant here
    /// refers to a guide 2.
    /// </summary>
    public const string ENTRANCE_ANIMATION_BEGIN="entrance_animation_begin";
    public const string GUIDE1_BEGIN="guide1_begin";
    public const string GUIDE1_COMPOUND_FOOD2="guide1_compound_food2";
    public const string GUIDE1_ENTER_NAME_BEGIN="guide1_enter_name_begin";
    public const string GUIDE1_ENTER_NAME_END="guide1_enter_name_end";
    public const string GUIDE3_BEGIN="guide3_begin";
    public const string GUIDE3_END="guide3_end";
}
