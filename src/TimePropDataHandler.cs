/*
 * Stores per-item time-prop counts in user data, grouped by an event key that defaults to "main",
 * as nested dictionaries keyed by each item id's string form. The config is parsed from protobuf
 * bytes. Every accessor goes through getTimePropCounts, which creates the group on first use so
 * that writes land inside _userData.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class TimePropDataHandler : DataHandler<TimePropDataHandler>
{
    public TimePropConfigRoot configRoot {get; private set;}

	// Constructor
	public TimePropDataHandler() : base() {}

    protected override void OnInit() {
        this._configRelativeURL = "timeProp.bytes";
        this._tableName = "timeProp";

        this.isProtobuf = true;
    }

    protected override void OnLoadConfig(TextAsset textAsset) {
        base.OnLoadConfig(textAsset);
        this.configRoot = TimePropConfigRoot.Parser.ParseFrom(textAsset.bytes);
    }

    private Dictionary<string, object> getTimePropCounts(string eventKey = "main") {
        object eventProps = null;
        if (this._userData.TryGetValue(eventKey, out eventProps)) {
            return ObjectConvert.toDictionary(eventProps, null);
        }

        var counts = new Dictionary<string, object>();
        // Stored in _userData, so later add and use calls are persisted by the next save.
        this._userData[eventKey] = counts;
        return counts;
    }

    public int getTimeProp(int id, string eventKey = "main") {
        var counts = this.getTimePropCounts(eventKey);
        var key = id.ToString();
        return DictionaryConvert.intValue(counts, key);
    }

    public void addTimeProp(int id, int count, string eventKey = "main") {
        var counts = this.getTimePropCounts(eventKey);
        var key = id.ToString();
        var c = DictionaryConvert.intValue(counts, key);
        // Adds to the stored count; an id with no entry starts from 0.
        counts[key] = c + count;
    }

    public bool useTimeProp(int id, int count, string eventKey = "main") {
        var counts = this.getTimePropCounts(eventKey);
        var key = id.ToString();
        var c = DictionaryConvert.intValue(counts, key);
        // Clamped at zero: 5 held minus 2 leaves 3, while 3 held minus 5 leaves 0 instead of
        // failing.
        counts[key] = c < count ? 0 : c - count;
        return true;
    }

    public List<ObjectKeyCount> getTimePropObjectKeyCounts(string eventKey = "main") {
        var counts = this.getTimePropCounts(eventKey);
        if (counts == null || counts.Count == 0) return null;

        var objs = new List<ObjectKeyCount>();
        foreach (var pair in counts) {
            var d = ObjectConvert.toDouble(pair.Value);
            if (d <= 0) continue;

            // Keys get a prefix, so id 7 becomes "timeProp7". Zero or negative counts are skipped,
            // and an empty result is returned as null.
            objs.Add(new ObjectKeyCount("timeProp" + pair.Key, d));
        }

        return objs.Count == 0 ? null : objs;
    }
}
