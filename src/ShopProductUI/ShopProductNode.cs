/*
 * Shows the gem shop page as a list of ShopProductCellNode items, filled from the "resourceGem"
 * products of the shop data handler. awake wires the item renderer and click handler once the
 * component is built. reloadView stores the parent window and sets the item count, which makes the
 * list call itemRenderer for each cell. A click starts the store purchase for that cell's product.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using GameSDK;

namespace ShopProductUI
{
    public class ShopProductNode : GComponent
    {
        private List<ShopProductConfig> _list;

        public ShopProductWindow windowNode;

        public GImage titleBg;
        public GTextField title;
        public GList list;
        public const string URL = "ui://r9o317d4vjolm";

        public ShopProductNode()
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
        /// Must run after base.ConstructFromResource, so that list is already bound.
        /// </summary>
        private void awake()
        {
            list.itemRenderer = itemRenderer;

            list.onClickItem.Add(clickItemEvent);
        }

        #endregion

        public void reloadView(ShopProductWindow windowNode)
        {
            this.windowNode = windowNode;

            // _list is kept so itemRenderer can index it by position. It must be assigned before
            // numItems is set, because setting the count makes the list render its items.
            _list = DataHandler<ShopDataHandler>.Instance.GetShopProducts("resourceGem");
            list.numItems = _list.Count;
        }

        #region 内部事件

        private void itemRenderer(int index, GObject obj)
        {
            ShopProductCellNode node = obj as ShopProductCellNode;

            node.ReloadData(_list[index]);
        }

        private void clickItemEvent(EventContext context)
        {
            // Clicks are ignored until reloadView has supplied a window. Cells without a product
            // identifier never start a purchase.
            if (windowNode == null)
            {
                return;
            }

            ShopProductCellNode node = context.data as ShopProductCellNode;

            if (node == null || ObjectConvert.isNull(node.Config.ProductIdentifier) == true)
            {
                return;
            }

            SingletonData<GamePurchasing.IAPManager>.Instance.PurchaseProduct(node.Config.ProductIdentifier);
        }

        #endregion

        /// <summary>
        /// Create a new instance of ShopProductNode.
        /// </summary>
        public static ShopProductNode CreateInstance()
        {
            return (ShopProductNode)UIPackage.CreateObject("ShopProductUI", "ShopProductNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            titleBg = (GImage)GetChildAt(0);
            title = (GTextField)GetChildAt(1);
            list = (GList)GetChildAt(2);
        }
    }
}
