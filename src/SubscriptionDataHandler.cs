/*
 * Holds the subscription config parsed from protobuf bytes and the user's subscription timing:
 * expiry, last gem claim, and boost-popup tracking. The expiry can also arrive through the
 * UpdateSubscriptionExpireTime notification, which stores and saves it at once. The other fields
 * round-trip through OnLoadUserData and SaveCacheData.
 */
using UnityEngine;
using GameLib.NotificationCenter;

public sealed class SubscriptionDataHandler : DataHandler<SubscriptionDataHandler> {
	public SubscriptionConfigRoot configRoot {get; private set;}

	// User Data
	public double expiredTime;

	public double lastClaimGemTime;
	public int lastClaimGemCount;

	public double lastPopupBoostWindowTime;
	public int checkPopupBoostWindowCount;

	// Constructor
	public SubscriptionDataHandler() : base() {}

	public double remainTime {
		// Time left, as the expiry minus the NTP clock; it goes negative once past, e.g. expiry
		// 1000 and clock 1200 give -200.
		get {return this.expiredTime - NTPManger.Instance.doubleTime;}
	}

    protected override void OnInit() {
        this._configRelativeURL = "subscription.bytes";
        this._tableName = "subscription";
        this.isProtobuf = true;

        NotificationCenter.Default.Register("UpdateSubscriptionExpireTime", this, new NotificationDelegate(msg => {
			// The payload is read as a double (0 if it can't be converted) and saved right away,
			// so the new expiry persists.
			this.expiredTime = ObjectConvert.toDouble(msg.UserInfo, 0);
			this.SaveCacheData();
        }));
    }

    protected override void OnLoadConfig(TextAsset textAsset) {
        base.OnLoadConfig(textAsset);
        this.configRoot = SubscriptionConfigRoot.Parser.ParseFrom(textAsset.bytes);
    }

	protected override void OnLoadUserData() {
        base.OnLoadUserData();

        // The stored key is "expireTime", not the field name; load and save must use the same
        // spelling or the expiry is lost.
        this.expiredTime = DictionaryConvert.doubleValue(this._userData, "expireTime");

        this.lastClaimGemTime = DictionaryConvert.doubleValue(this._userData, "lastClaimGemTime");
        this.lastClaimGemCount = DictionaryConvert.intValue(this._userData, "lastClaimGemCount");
        
        this.lastPopupBoostWindowTime = DictionaryConvert.doubleValue(this._userData, "lastPopupBoostWindowTime");
        this.checkPopupBoostWindowCount = DictionaryConvert.intValue(this._userData, "checkPopupBoostWindowCount");
    }

    public override void CleanCacheData() {
    }

    public override void SaveCacheData() {
        this._userData["expireTime"] = this.expiredTime;

        this._userData["lastClaimGemTime"] = this.lastClaimGemTime;
        this._userData["lastClaimGemCount"] = this.lastClaimGemCount;

        this._userData["lastPopupBoostWindowTime"] = this.lastPopupBoostWindowTime;
        this._userData["checkPopupBoostWindowCount"] = this.checkPopupBoostWindowCount;
        base.SaveCacheData();
    }
}
