/*
 * Loads the speed-up settings from speedup.json into a SpeedupConfig and persists one user value,
 * expiredTime, in the speedup table with the extra table prefix enabled.
 */
using UnityEngine;

public sealed class SpeedupDataHandler : DataHandler<SpeedupDataHandler> {
    private SpeedupConfig _speedupConfig;

    // User Data
    public double expiredTime;

	// Constructor
	public SpeedupDataHandler() : base() {}

    public SpeedupConfig speedupConfig {
        get {return this._speedupConfig;}
    }

    protected override void OnInit() {
        this._configRelativeURL = "speedup.json";
        this._tableName = "speedup";
        this.hasTableExtraPrefix = true;
    }

    protected override void OnLoadConfig(TextAsset textAsset) {
        base.OnLoadConfig(textAsset);
        this._speedupConfig = new SpeedupConfig();
        this._speedupConfig.ReloadConfig(this._config);
    }

    protected override void OnLoadUserData() {
        base.OnLoadUserData();
        this.expiredTime = DictionaryConvert.doubleValue(this._userData, "expiredTime");
    }

    public override void CleanCacheData() {
        // Only zeroes the field; the stored user data keeps its old value until SaveCacheData
        // writes this one.
        this.expiredTime = 0;
    }

    public override void SaveCacheData() {
        // The field is copied into user data before the base save persists it.
        this._userData["expiredTime"] = this.expiredTime;

        base.SaveCacheData();
    }
}
