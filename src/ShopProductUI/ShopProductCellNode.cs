/*
 * Binds one shop product configuration to a list cell button. ConstructFromXML caches the
 * controllers and children by fixed index when the component is built from its package. ReloadData
 * then fills in the price, icon, bonus badge, hot state and reward count from the config. The
 * price uses the store's localized string from the IAP manager, and falls back to the configured
 * Price when no product is found.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace ShopProductUI
{
    public class ShopProductCellNode : GButton
    {
        public ShopProductConfig Config;

        public Controller discountStatus;
        public Controller hotStatus;
        public GImage badgeBg1;
        public GImage badgeBg2;
        public GImage bg;
        public GImage badgeBg;
        public GTextField discountLabel;
        public GTextField priceLabel;
        public GemNode gemNode;
        public GImage badgeBg3;
        public GTextField hotLabel;
        public GGroup hotGrounp;
        public const string URL = "ui://r9o317d4peuvj";

        public ShopProductCellNode()
        {
        }

        /// <summary>
        /// Controller and child indices must match the order in the package layout; if the layout
        /// is reordered, these casts throw or bind the wrong element.
        /// </summary>
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            this.discountStatus = this.GetControllerAt(0);
            this.hotStatus = this.GetControllerAt(1);
            this.badgeBg1 = (GImage)this.GetChildAt(0);
            this.badgeBg2 = (GImage)this.GetChildAt(1);
            this.bg = (GImage)this.GetChildAt(2);
            this.badgeBg = (GImage)this.GetChildAt(4);
            this.discountLabel = (GTextField)this.GetChildAt(5);
            this.priceLabel = (GTextField)this.GetChildAt(6);
            this.gemNode = (GemNode)this.GetChildAt(7);
            this.badgeBg3 = (GImage)this.GetChildAt(8);
            this.hotLabel = (GTextField)this.GetChildAt(9);
            this.hotGrounp = (GGroup)this.GetChildAt(10);

        }

        public void ReloadData(ShopProductConfig config)
        {
            this.Config = config;

            var product = SingletonData<GamePurchasing.IAPManager>.Instance.GetProduct(this.Config.ProductIdentifier);
            this.priceLabel.text = ObjectConvert.isNull(product) ? string.Format(Common.LocalizedStringForKey("$ {0}"), this.Config.Price) : product.metadata.localizedPriceString;//金额
            this.icon = SingletonData<FileUtils>.Instance.GetFullPath(this.Config.Url);

            // A zero bonus selects state 0 and hides the discount; any other value selects 1. The
            // label is written either way: Bonus 0.25 gives "+25%", and the int cast truncates, so
            // 0.155 shows "+15%".
            this.discountStatus.selectedIndex = FloatConvert.isZero(this.Config.Bonus) ? 0 : 1;
            this.discountLabel.text = string.Format("+{0}%", (int)(this.Config.Bonus * 100));//折扣百分比
            this.hotStatus.selectedIndex = this.Config.IsHot ? 1 : 0;//是否是HOT
            // Shows how many entries RewardKeyCount holds, not the sum of their counts.
            this.gemNode.countLabel.text = this.Config.RewardKeyCount.Count.ToString();
        }

        /// <summary>
        /// Create a new instance of ShopProductCellNode.
        /// </summary>
        public static ShopProductCellNode CreateInstance()
        {
            return (ShopProductCellNode)UIPackage.CreateObject("ShopProductUI", "ShopProductCellNode");
        }
    }
}
