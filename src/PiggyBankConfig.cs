/*
 * Reads maxGem, buyLimitGem and rate from a settings dictionary and keeps a reference to that
 * dictionary. Only rate is read with an extra argument, 1.
 */
using System.Collections.Generic;

public class PiggyBankConfig
{
    public PiggyBankConfig() { }

    public Dictionary<string, object> Config { get; private set; }

    public int maxGem { get; private set; }
    public int buyLimitGem { get; private set; }
    public float rate { get; private set; }

    public void reloadConfig(Dictionary<string, object> config)
    {
        Config = config;
        maxGem = DictionaryConvert.intValue(Config, "maxGem");
        buyLimitGem = DictionaryConvert.intValue(Config, "buyLimitGem");
        rate = DictionaryConvert.floatValue(Config, "rate", 1);
    }
}
