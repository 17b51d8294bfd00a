/*
 * Plain save records for foods. FoodData carries an instance id, status, food id and source, which
 * toDictionary writes and ReloadData reads under the same four keys. FoodCircleConfig only groups
 * three level fields.
 */
using System.Collections.Generic;

public class FoodCircleConfig
{
	public int level;
	public int circleCount;
	public int prevCircleDiff;
}

public class FoodData : IReloadData
{
	public int status = FoodStatus.None;
	public int id = 0;
	public int source = 0;

	private Dictionary<string, object> cacheData;

	public FoodData()
	{
		cacheData = new Dictionary<string, object>();
	}

	/// <summary>
	/// id defaults to 1 when it is not given.
	/// </summary>
	public FoodData (int instanceId, int status, int source, int id = 1)
	{
		this.instanceId = instanceId;
		this.status = status;
		this.id = id;
		this.source = source;
		cacheData = new Dictionary<string, object> ();
	}

	public int instanceId { get; private set; }

	/// <summary>
	/// Reuses one dictionary, so every call returns the same instance with updated values.
	/// </summary>
	public Dictionary<string, object> toDictionary ()
	{
		cacheData ["instanceId"] = instanceId;
		cacheData ["status"] = status;
		cacheData ["id"] = id;
		cacheData ["source"] = source;
		return cacheData;
	}

	public ObjectConfig GetObjectData { get; private set; }
	public long count { get; private set; }

	public bool CheckEnough (long cost)
	{
		return true;
	}

	public long GetLackCount (long cost)
	{
		return 0;
	}

	public Dictionary<string, object> Data { get; private set; }

	public void ReloadData (Dictionary<string, object> data)
	{
		// Keeps the passed dictionary itself as Data, not a copy of it.
		Data = data;
		instanceId = DictionaryConvert.intValue (data, "instanceId");
		status = DictionaryConvert.intValue (data, "status");
		id = DictionaryConvert.intValue (data, "id");
		source = DictionaryConvert.intValue (data, "source");
	}
}
