/*
 * Tracks two cool-downs against NTPManger.Instance.time: one after a dish is taken for an ad, and
 * one after an ad upgrade. It also loads the ad-upgrade slots of the player's current stage.
 * Config is parsed as protobuf, and user data is read after it because OnLoadUserData needs
 * ConfigRoot. UpdateRemainingTime, called each frame, turns each offer back on and raises its
 * event once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ad offers: the ad-upgrade slots of the current stage, and the cool-downs after a dish was taken
/// for an ad and after an ad upgrade.
/// </summary>
public sealed class AdsDataHandler : DataHandler<AdsDataHandler>
{
    /// <summary>
    /// Both intervals are in the units of NTPManger.Instance.time. For example, if a dish was last
    /// taken at 1000, the dish offer returns once the time reaches 1600.
    /// </summary>
    private const int BuyFoodInterval = 600;
    private const int UpgradeInterval = 300;
    private const int UpgradeCostId = 1;

    public event OnChangeAdBuyFood ChangeAdBuyFoodEvent;
    public event OnChangeAdUpgradeFood ChangeAdUpgradeFoodEvent;

    public AdsConfigRoot ConfigRoot { get; private set; }
    public AdsStageUpgradeData adsStageUpgradeData { get; private set; }

    private int _lastBuyFoodTime;
    private int _lastUpgradeTime;
    private bool _canUpgradeAds;

    public AdsDataHandler() : base() {}

    /// <summary>
    /// True while the dish offer is available; BuyFoodTime clears it.
    /// </summary>
    public bool BuyFoodCountdown { get; private set; }

    /// <summary>
    /// Setting it to false starts the cool-down; UpdateRemainingTime sets it back to true.
    /// </summary>
    public bool canUpgradeAds
    {
        get { return _canUpgradeAds; }
        set
        {
            _canUpgradeAds = value;
            if (!value)
            {
                _lastUpgradeTime = NTPManger.Instance.time;
            }
        }
    }

    public ObjectKeyCount UpgradeCostKeyCount
    {
        get { return ConfigHandler<CostDataHandler>.Instance.GetFirstCost(UpgradeCostId); }
    }

    protected override void OnInit()
    {
        this._configRelativeURL = "ads.bytes";
        this._tableName = "ads";
        this.isProtobuf = true;
        this.adsStageUpgradeData = new AdsStageUpgradeData();
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        this.ConfigRoot = AdsConfigRoot.Parser.ParseFrom(textAsset.bytes);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        _lastBuyFoodTime = DictionaryConvert.intValue(_userData, "lastBuyFoodTime");
        _lastUpgradeTime = DictionaryConvert.intValue(_userData, "lastUpgradeTime");
        var stageRoot = ConfigRoot.Config.StageRoot;
        // The stage index is currentMaxId - 1 clamped to the stage list. A currentMaxId of 0 uses
        // stage 0, and a value past the end uses the last stage.
        int index = Mathf.Clamp(DataHandler<FoodDataHandler>.Instance.currentMaxId - 1, 0, stageRoot.Count - 1);
        adsStageUpgradeData.reloadByData(DictionaryConvert.listValue(_userData, "upgrade", new List<object>()), stageRoot[index].Stage, ConfigRoot.Config.Property);
        BuyFoodCountdown = NTPManger.Instance.time - _lastBuyFoodTime >= BuyFoodInterval;
        // Sets the field rather than the property, so loading does not overwrite the stored
        // upgrade time.
        _canUpgradeAds = NTPManger.Instance.time - _lastUpgradeTime >= UpgradeInterval;
    }

    /// <summary>
    /// Resets only the stored times. The availability flags keep their values until the next load
    /// or frame update.
    /// </summary>
    public override void CleanCacheData()
    {
        _lastBuyFoodTime = 0;
        _lastUpgradeTime = 0;
    }

    public override void SaveCacheData()
    {
        this._userData["lastBuyFoodTime"] = _lastBuyFoodTime;
        this._userData["lastUpgradeTime"] = _lastUpgradeTime;
        this._userData["upgrade"] = adsStageUpgradeData.toList();
        base.SaveCacheData();
    }

    public void BuyFoodTime()
    {
        // Records the time and saves at once, so a restart still sees the cool-down.
        _lastBuyFoodTime = NTPManger.Instance.time;
        BuyFoodCountdown = false;
        SaveCacheData();
        if (ChangeAdBuyFoodEvent != null)
        {
            ChangeAdBuyFoodEvent();
        }
    }

    /// <summary>
    /// Runs every frame; each offer comes back once its cool-down has passed.
    /// </summary>
    public void UpdateRemainingTime()
    {
        int now = NTPManger.Instance.time;
        // Events fire only on the change back to available, not on every frame while the offer
        // stays available.
        if (!BuyFoodCountdown && now - _lastBuyFoodTime >= BuyFoodInterval)
        {
            BuyFoodCountdown = true;
            if (ChangeAdBuyFoodEvent != null)
            {
                ChangeAdBuyFoodEvent();
            }
        }
        if (!_canUpgradeAds && now - _lastUpgradeTime >= UpgradeInterval)
        {
            _canUpgradeAds = true;
            if (ChangeAdUpgradeFoodEvent != null)
            {
                ChangeAdUpgradeFoodEvent();
            }
        }
    }
}
