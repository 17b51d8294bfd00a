/*
 * Tracks a piggy bank's gem balance and status. The state is either reset from config (0 gems,
 * Lock) or restored from a saved dictionary, and toDictionary writes gem and status back out. One
 * of the two reload methods must run first, because updateValue is what creates the dictionary
 * that toDictionary fills.
 */
using System.Collections.Generic;

public class PiggyBankStatus
{
    /// <summary>
    /// PaidOff is an alias of Closed (both 3), so a switch on status cannot list both.
    /// </summary>
    public const int None = 0, Lock = 1, Unlock = 2, Closed = 3, PaidOff = Closed;
}

public class PiggyBankData
{
    public PiggyBankData() { }

    public PiggyBankConfig config { get; private set; }

    public int gem;
    public int status;
    public bool popupWindow;

    private Dictionary<string, object> cachedData;

    public void reloadDataByConfig(PiggyBankConfig config)
    {
        this.config = config;
        gem = 0;
        status = PiggyBankStatus.Lock;
        updateValue();
    }

    public void reloadDataByData(Dictionary<string, object> parameters, PiggyBankConfig config)
    {
        this.config = config;
        gem = DictionaryConvert.intValue(parameters, "gem");
        status = DictionaryConvert.intValue(parameters, "status");
        updateValue();
    }

    private void updateValue()
    {
        // Each reload replaces the dictionary, so an instance handed out before the reload no
        // longer receives updates.
        cachedData = new Dictionary<string, object>();
    }

    /// <summary>
    /// Returns the same dictionary on every call until the next reload; popupWindow and config are
    /// not written into it.
    /// </summary>
    public Dictionary<string, object> toDictionary()
    {
        cachedData["gem"] = gem;
        cachedData["status"] = status;
        return cachedData;
    }
}
