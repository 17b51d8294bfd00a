/*
 * Tracks how many times one shop product has been bought, links it to that product's
 * ShopProductConfig, and writes the id and count back out as a dictionary. Either reload method
 * must run first, since both set the config and create the cache that toDictionary writes into.
 */
using System.Collections.Generic;

public class ShopProductData
{

    public int currentCount;
    private Dictionary<string, object> cacheData;

    public ShopProductData()
    {
    }

    /// <summary>
    /// 商品配置
    /// </summary>
    /// <value>The config.</value>
    public ShopProductConfig config
    {
        get;
        private set;
    }

    /// <summary>
    /// 商品编号
    /// </summary>
    /// <value>The product identifier.</value>
    public int productId
    {
        get;
        private set;
    }

    public void reloadDataByData(Dictionary<string, object> parameters, Dictionary<int, ShopProductConfig> shopProductConfigs)
    {
        productId = DictionaryConvert.intValue(parameters, "productId", 0);
        currentCount = DictionaryConvert.intValue(parameters, "currentCount", 0);
        // The indexer throws KeyNotFoundException when the saved product id has no entry in
        // shopProductConfigs.
        config = shopProductConfigs[productId];
        updateValue();
    }

    public void reloadDataByConfig(ShopProductConfig shopProductConfig)
    {
        productId = shopProductConfig.ProductId;
        config = shopProductConfig;
        currentCount = 0;
        updateValue();
    }


    private void updateValue()
    {
        cacheData = new Dictionary<string, object>();
    }

    public bool isUnderPurchaseLimit()
    {
        // A limit of 0 or below returns false, as does a product at its cap; with limit 3 the
        // result is true only for counts 0 to 2.
        if (config.LimitCount <= 0)
        {
            return false;
        }

        return currentCount < config.LimitCount;
    }

    public Dictionary<string, object> toDictionary()
    {
        // The same cached dictionary is reused, so a reference returned earlier also sees these
        // new values.
        cacheData["productId"] = productId;
        cacheData["currentCount"] = currentCount;
        return cacheData;
    }
}
