/*
 * Renders one purchasable pack: its price on the buy button, its title, its non-chef rewards in a
 * list, and the chef it includes, which can be tapped to open that chef's details. reloadData
 * reads the reward list for the config's RewardId and separates the chef entry from the other
 * rewards. It stores both the rewards used by itemRenderer and the chef UI data used by chefEvent,
 * so it must run before the list renders or either handler fires. Buying goes through the IAP
 * manager. For starter and advanced pack identifiers it also sends a click tracking event with the
 * user id and the current max id from the education data.
 */
using System.Collections.Generic;
using ButtonUI;
using EducationUI;
using FairyGUI;
using FairyGUI.Utils;
using GameSDK;

namespace ShopProductUI
{
    public class ShopProductPackNode : GComponent
    {
        public ShopProductConfig Config;//商品配置
        private List<ObjectKeyCount> _rewards;//领奖品数据
        public ShopProductWindow windowNode;//界面
        private ChefUIData _chefUIData;//厨师UI数据

        public GImage bg;
        public GTextField packLabel;
        public GImage effectBg;
        public ShopProductChefNode chefNode;
        public GTextField chefLabel;
        public GTextField chefTipsLabel;
        public GList list;
        public ShopProductBuyBtn buyBtn;
        public const string URL = "ui://r9o317d4vjolr";

        public ShopProductPackNode()
        {
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            awake();
        }

        public override void Dispose()
        {
            onGObjectDestroy();
            base.Dispose();
        }

        #region 初始化

        private void onGObjectDestroy()
        {
        }

        /// <summary>
        /// Handlers are attached once per component. reloadData only replaces the data they read,
        /// so reloading does not stack listeners.
        /// </summary>
        private void awake()
        {
            list.itemRenderer = itemRenderer;//list设置
            chefNode.onClick.Add(chefEvent);//厨师点击事件
            buyBtn.onClick.Add(buyBtnEvent);//购买按钮事件
        }


        #endregion

        /// <summary>
        /// 刷新界面
        /// </summary>
        /// <param name="config">配置文件</param>
        /// <param name="window">父界面</param>
        public void reloadData(ShopProductConfig config, ShopProductWindow window)
        {
            Config = config;
            windowNode = window;
            
            //购买按钮
            var product = SingletonData<GamePurchasing.IAPManager>.Instance.GetProduct(Config.ProductIdentifier);
            // Falls back to the configured Price, through a localized format, when the store has
            // no product for this identifier.
            buyBtn.titleLabel.text =  ObjectConvert.isNull(product) ? string.Format(Common.LocalizedStringForKey("$ {0}"), Config.Price) : product.metadata.localizedPriceString;
            packLabel.text = Common.LocalizedStringForKey(config.Title); //标题
            
            //奖励刷新
            int chefId = 0;
            // A new list on each reload keeps rewards from a previous config from carrying over.
            _rewards = new List<ObjectKeyCount>();
            List<ObjectKeyCount> objectKeyCounts = ConfigHandler<RewardDataHandler>.Instance.GetRewardList(Config.RewardId);
            foreach (var booster in objectKeyCounts)
            {
                var objConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(booster.Key);
                // Entries whose object type is "chef" are not shown as rewards; their Count is
                // used as the chef id instead. If several chef entries exist, the last one wins.
                // If there are none, chefId stays 0.
                if (objConfig.Type != "chef")
                {
                    _rewards.Add(booster);
                }
                else
                {
                    chefId = (int) booster.Count;
                }
                
            }
            list.numItems = _rewards.Count;
            
            //商品厨师刷新
            _chefUIData = EducationNode.Instance.mainData.getChefUIDataById(chefId);
            
            GastronomeButton node = (GastronomeButton) chefNode.chefNode;
            node.iconNode.iconNode.url = _chefUIData.objectConfig.FullUrl;
            
            chefLabel.text = _chefUIData.name;
            chefTipsLabel.text = Common.LocalizedStringForKey("Tap to get more info");
            
            // Bonus is a fraction: 0.3 shows as 30, and the int cast drops any fractional percent.
            buyBtn.discountLabel.text = string.Format(Common.LocalizedStringForKey("+{0}%OFF"), (int) (Config.Bonus * 100));//折扣百分比
        }

        #region 内部事件

        private void itemRenderer(int index, GObject obj)
        {
            var reward = _rewards[index];
            string id = reward.Key;

            //奖励对象配置
            var objConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(id);

            //绑定item
            ShopProductRewardNode node = obj as ShopProductRewardNode;
            // Each list item is a ShopProductRewardNode, which renders the reward entry itself.
            node.reloadData(reward);
        }

        /// <summary>
        /// 购买事件
        /// </summary>
        private void buyBtnEvent()
        {
            SingletonData<GamePurchasing.IAPManager>.Instance.PurchaseProduct(Config.ProductIdentifier);
            // The purchase request is sent first. Tracking depends only on substrings of the
            // identifier, so an identifier containing neither substring sends no event.
            if (Config.ProductIdentifier.Contains("starterpack"))
            {
                ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "starterchefpack_click", EducationNode.Instance.mainData.currentMaxId);//平台按钮点击后的埋点
            }
            else if (Config.ProductIdentifier.Contains("advancedpack"))
            {
                ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "advancedchefpack_click", EducationNode.Instance.mainData.currentMaxId);//平台按钮点击后的埋点
            }
        }

        /// <summary>
        /// 厨师点击事件（打开厨师详情窗口）
        /// </summary>
        private void chefEvent()
        {
            var window = new GastronomeWindow(_chefUIData.data);
            SingletonData<PopupManager>.Instance.ShowWindow(window);
        }

        #endregion

        /// <summary>
        /// Create a new instance of ShopProductPackNode.
        /// </summary>
        public static ShopProductPackNode CreateInstance()
        {
            return (ShopProductPackNode)UIPackage.CreateObject("ShopProductUI", "ShopProductPackNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
            packLabel = (GTextField)GetChildAt(1);
            effectBg = (GImage)GetChildAt(2);
            chefNode = (ShopProductChefNode)GetChildAt(3);
            chefLabel = (GTextField)GetChildAt(4);
            chefTipsLabel = (GTextField)GetChildAt(5);
            list = (GList)GetChildAt(6);
            buyBtn = (ShopProductBuyBtn)GetChildAt(7);
        }
    }
}
