/*
 * Loads the turntable config from turntable.json and builds the user's TurntableData from the
 * saved "turntable" entry, or from config defaults when there is none. It overrides LoadUserData
 * rather than OnLoadUserData, and it needs the config loaded first.
 */
using UnityEngine;

public sealed class TurntableDataHandler : DataHandler<TurntableDataHandler>
{
    public TurntableConfig turntableConfig { get; private set; }
    public TurntableData turntableData { get; private set; }

	// Constructor
	public TurntableDataHandler() : base() {}

    protected override void OnInit() {
        this._configRelativeURL = "turntable.json";

        this._tableName = "turntable";
    }

    protected override void OnLoadConfig(TextAsset textAsset) {
        base.OnLoadConfig(textAsset);

		this.turntableConfig = new TurntableConfig();
        this.turntableConfig.reloadConfig(this._config);
    }

	public override void LoadUserData() {
        base.LoadUserData();

		this.turntableData = new TurntableData();

        var value = DictionaryConvert.dictionaryValue(this._userData, "turntable");
        if (value == null) {
        	this.turntableData.reloadDataByConfig(this.turntableConfig);
        }
        else {
            this.turntableData.reloadDataByData(value, this.turntableConfig);
        }

        // Writes the rebuilt data back, so a fresh default state is part of the user data even
        // before any save.
        this._userData["turntable"] = this.turntableData.toDictionary();
    }

    public override void SaveCacheData() {
        this.turntableData.toDictionary();

        base.SaveCacheData();
    }
}
