/*
 * Keeps the shop's product configs from shop.json and each product's per-user state, and relays
 * successful purchase results. OnInit sets the config and table names, creates both maps and
 * subscribes to PurchaseResult. OnLoadConfig fills the configs keyed by ProductId. OnLoadUserData
 * then merges the saved entries with defaults for configured products that have none, and writes
 * the merged list back. The query methods filter visible configs by type or store identifier and
 * sort by Order. OnLoadConfig must run before OnLoadUserData, because product data is built from
 * the config map.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLib.NotificationCenter;
using GameHTTP;

internal sealed class ShopDataHandler : DataHandler<ShopDataHandler>
{
    // WebSocket
    public const string WebSocketModuleShopProduct = "Shop";
    public const string WebSocketActionBuyProduct = "buyProduct";

	private Dictionary<int, ShopProductConfig> shopProductConfigs = null;
	public Dictionary<int, ShopProductData> shopProductDatas = null;

	// Constructor
	public ShopDataHandler() : base() {}

	// Finalizer
	~ShopDataHandler() {
        // Runs when the instance is collected and drops the PurchaseResult handler registered in
        // OnInit.
        NotificationCenter.Default.RemoveRegister("PurchaseResult", this);
    }

    protected override void OnInit() {
        this._configRelativeURL = "shop.json";
        this._tableName = "shop";

        // Failed purchases are ignored. On success, the request's userData is read as the product
        // id (0 if it can't be converted), and the matching config is reposted as BuyProductResult
        // with the original message; the config is null if the id is not configured.
        NotificationCenter.Default.Register("PurchaseResult", this, new NotificationDelegate(msg => {
			var message = msg.UserInfo as HTTPMessage;
			if (message.ErrorCode != ServerErrorCode.NO_ERROR) return;

			var request = msg.Source as HTTPRequest;
			int productId = ObjectConvert.toInt(request.userData, 0);
	        var config = this.GetConfigData(productId);

	        NotificationCenter.Default.Post("BuyProductResult", message, config);
        }));

		this.shopProductConfigs = new Dictionary<int, ShopProductConfig>();
		this.shopProductDatas = new Dictionary<int, ShopProductData>();
    }

    protected override void OnLoadConfig(TextAsset textAsset) {
        base.OnLoadConfig(textAsset);

        this.shopProductConfigs.Clear();
        var configs = DictionaryConvert.dictionaryValue(this._config, "config", null);
        foreach (var pair in configs) {
            var config = new ShopProductConfig();

            var item = ObjectConvert.toDictionary(pair.Value, null);
            config.ReloadConfig(item);
            // Dictionary.Add throws on a second config with the same ProductId, so ids must be
            // unique across the file.
            this.shopProductConfigs.Add(config.ProductId, config);
        }
    }

	protected override void OnLoadUserData() {
        base.OnLoadUserData();

        var items = DictionaryConvert.listValue(this._userData, "data", null);
        if (items != null) {
            foreach (var i in items) {
                var item = ObjectConvert.toDictionary(i, null);
                var data = new ShopProductData();
                // Saved entries are loaded first; if an id is saved twice, the indexer keeps the
                // last one.
                data.reloadDataByData(item, this.shopProductConfigs);

                this.shopProductDatas[data.productId] = data;
            }
        }

        // Each configured product with no saved entry gets a fresh default built from its config,
        // so no config is left without a data entry.
        foreach (var pair in this.shopProductConfigs) {
            ShopProductData data;
            if (this.shopProductDatas.TryGetValue(pair.Key, out data)) continue;

            data = new ShopProductData();
            data.reloadDataByConfig(pair.Value);

            this.shopProductDatas[data.productId] = data;
        }

        // Writes the merged list back, so the defaults added above become part of the user data.
        this.cacheUserData();
    }

	public override void SaveCacheData() {
        foreach (var pair in this.shopProductDatas) {
            pair.Value.toDictionary();
        }

        base.SaveCacheData();
    }

    public void cacheUserData() {
        var items = new List<object>();

        foreach (var pair in this.shopProductDatas) {
            items.Add(pair.Value.toDictionary());
        }

        this._userData["data"] = items;
    }

    public List<ShopProductConfig> GetShopProducts(string type) {
        var items = new List<ShopProductConfig>();
        foreach (var pair in this.shopProductConfigs) {
            if (!pair.Value.Visible || pair.Value.Type != type) continue;

            items.Add(pair.Value);
        }

        // Sorted ascending by Order; List.Sort is not stable, so products with equal Order have no
        // fixed relative order.
        items.Sort((x, y) => x.Order.CompareTo(y.Order));

        return items;
    }

    public List<ShopProductConfig> GetAllIAPProducts() {
        // Unlike GetShopProducts, this ignores type and returns the products unsorted, in
        // dictionary order.
        var items = new List<ShopProductConfig>();

        foreach (var pair in this.shopProductConfigs) {
            var config = pair.Value;
            if (!config.Visible) continue;
            if (ObjectConvert.isNull(config.ProductIdentifier)) continue;

            items.Add(config);
        }
        return items;
    }

    public List<Dictionary<string, object>> IAPProductConfigs {
        get {
            // Reads the raw config rather than shopProductConfigs, so hidden products are included
            // and entries stay plain dictionaries; a missing "order" sorts as 0.
            var configs = DictionaryConvert.dictionaryValue(this._config, "config", null);
            var iapProductConfigs = new List<Dictionary<string, object>>();

            foreach (var pair in configs) {
                var config = ObjectConvert.toDictionary(pair.Value, null);
                var productIdentifier = DictionaryConvert.stringValue(config, "productIdentifier", null);

                if (string.IsNullOrEmpty(productIdentifier)) continue;

                iapProductConfigs.Add(config);
            }

            iapProductConfigs.Sort((x, y) => {
                return DictionaryConvert.intValue(x, "order", 0).CompareTo(DictionaryConvert.intValue(y, "order", 0));
            });

            return iapProductConfigs;
        }
    }

    public ShopProductConfig GetConfigData(int productId) {
        // Returns null when the id is not configured.
        return DictionaryConvert.objectValue(this.shopProductConfigs, productId, default(ShopProductConfig));
    }

    /// <summary>
    /// Walks the visible products of the type in Order and returns the first whose first reward
    /// count exceeds lackCount. If none does, it returns the last one; if no visible product has
    /// the type, it returns null. Example: with counts 100, 500 and 1000, lackCount 300 gives the
    /// 500 product and lackCount 2000 gives the 1000 product.
    /// </summary>
    public ShopProductConfig GetConfigData(string type, long lackCount) {
        var configs = new List<ShopProductConfig>();
        foreach (var pair in this.shopProductConfigs) {
            var config = pair.Value;

            if (!config.Visible) continue;
            if (!type.Equals(pair.Value.Type)) continue;

            configs.Add(config);
        }

        configs.Sort((x, y) => {
            return x.Order.CompareTo(y.Order);
        });

        ShopProductConfig result = null;
        double count = 0;
        for (int i = 0; i < configs.Count; ++i) {
            count = ConfigHandler<RewardDataHandler>.Instance.GetFirstReward(configs[i].RewardId).Count;

            var shopProductConfig = ListConvert.objectValue(configs, i);
            if (count > lackCount) {
                result = shopProductConfig;
                break;
            }

            result = shopProductConfig;
        }

        return result;
    }
}
