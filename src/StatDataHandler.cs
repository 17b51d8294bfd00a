/*
 * Persists a single counter, popupRateWindowCount, in the stat table with the extra prefix. No
 * config file name is set, and config loading only defers to the base.
 */
using UnityEngine;

public sealed class StatDataHandler : DataHandler<StatDataHandler>
{
	public int popupRateWindowCount;

	// Constructor
	public StatDataHandler() : base() {}

    protected override void OnInit() {
        this._tableName = "stat";
        this.hasTableExtraPrefix = true;
    }

    protected override void OnLoadConfig(TextAsset textAsset) {
        base.OnLoadConfig(textAsset);
    }

	protected override void OnLoadUserData() {
        base.OnLoadUserData();

        this.popupRateWindowCount = DictionaryConvert.intValue(this._userData, "popupRateWindowCount");
    }

    public override void SaveCacheData() {
        // Copied into user data before the base save.
        this._userData["popupRateWindowCount"] = this.popupRateWindowCount;

        base.SaveCacheData();
    }
}
