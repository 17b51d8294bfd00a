/*
 * A food id and source pair that is saved and loaded under the keys "id" and "source"; deleteLater
 * stays in memory only, because toDictionary does not write it.
 */
using System.Collections.Generic;

public class FoodProduceData
{
    public int id = 0;
	public int source = 0;

	public bool deleteLater = false;

	private Dictionary<string, object> cacheData;

	public FoodProduceData()
	{
		cacheData = new Dictionary<string, object>();
	}

    public FoodProduceData(int id, int source)
	{
        this.id = id;
		this.source = source;
		cacheData = new Dictionary<string, object> ();
	}

	public void ReloadData (Dictionary<string, object> data)
	{
        id = DictionaryConvert.intValue(data, "id");
		source = DictionaryConvert.intValue (data, "source");
	}

	/// <summary>
	/// Returns the same reused dictionary on each call.
	/// </summary>
	public Dictionary<string, object> toDictionary()
	{
        cacheData["id"] = id;
		cacheData ["source"] = source;
		return cacheData;
	}
}
