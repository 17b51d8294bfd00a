/*
 * Loads the piggy bank configuration from JSON and keeps a single PiggyBankData under the
 * "piggyBank" user-data key, creating it from config when no save exists. Shop product names,
 * product ids and a notification name are declared as constants.
 */
using UnityEngine;

public sealed class PiggyBankDataHandler : DataHandler<PiggyBankDataHandler> {
    public PiggyBankConfig piggyBankConfig { get; private set; }
    public PiggyBankData piggyBankData { get; private set; }

    protected override void OnInit() {
        _configRelativeURL = "piggyBank.json";
        _tableName = "piggyBank";
    }

    protected override void OnLoadConfig(TextAsset textAsset) {
        base.OnLoadConfig(textAsset);
        piggyBankConfig = new PiggyBankConfig();
        piggyBankConfig.reloadConfig(_config);
    }

    protected override void OnLoadUserData() {
        base.OnLoadUserData();
        piggyBankData = new PiggyBankData();
        // With no saved entry, the state starts from config; otherwise the saved dictionary is
        // loaded against the same config.
        var data = _userData.dictionaryValue("piggyBank", null);
        if (data == null) {
            piggyBankData.reloadDataByConfig(piggyBankConfig);
        }
        else {
            piggyBankData.reloadDataByData(data, piggyBankConfig);
        }
        // Written back so a new save also holds the entry.
        _userData["piggyBank"] = piggyBankData.toDictionary();
    }

    public override void CleanCacheData() {
    }

    public override void SaveCacheData() {
        // toDictionary is called before the base save; its result is not stored here.
        piggyBankData.toDictionary();
        base.SaveCacheData();
    }
}

public class ShopProductType {
    /// <summary>
    /// String product types used as constants; the ids and the notification name below work the
    /// same way.
    /// </summary>
    public const string vip = "vip";
    public const string gem = "resourceGem";
    public const string removeAds = "removeAds";
    public const string giftPack = "giftPack";
    public const string piggyBank = "piggyBank";
}

public class ShopProductId {
    public const int Subscription = 1;
    public const int RemoveAds = 2;

}

public class ShopNotification {
    public const string BuyProductResult = "BuyProductResult";
}
