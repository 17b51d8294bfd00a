/*
 * Keeps one player's entry in a shared online leaderboard and reads that leaderboard back.
 * initRank must run first, because it finds the BmobUnity component and creates rankList, which
 * the query callbacks use. startRank sets the rank key, and the key's setter resets the cached
 * row, restores its saved object id and starts readRank and readSelfRank. writeRank then creates
 * or updates the player's row under that key. Results arrive in asynchronous callbacks that
 * refresh rankList or selfRank and raise rankChangeEvent or rankSelfChangeEvent.
 */
using System.Collections.Generic;
using cn.bmob.api;
using cn.bmob.io;
using cn.bmob.response;
using cn.bmob.v3;
using UnityEngine;



public class BmobRankObject
{
	BmobUnity bmobUnity;

	/// <summary>
	/// Every query, create and update in this class goes to this one table name.
	/// </summary>
	string TABLENAME = "Rank";

    public event OnRankChange rankChangeEvent;
    public event OnSelfRankChange rankSelfChangeEvent;

	public Dictionary<string, object> rankList { get; private set; }
	public int rankEndTime { get; private set; }
	public int rankRemainTime { get; private set; }
	public int selfRank { get; private set;}

	/// <summary>
	/// The player's own row and its server object id; an empty id means the row has not been
	/// created yet.
	/// </summary>
	BmobRank _dataObject;
	string _dataObjectId;

	/// <summary>
	/// Set while a create request is in flight, so repeated writeRank calls send at most one create
	/// at a time.
	/// </summary>
	bool _createDataObject;
	string _rankKey;
	/// <summary>
	/// Assigning the same key again does nothing. A different key drops the old row and id, loads
	/// any id saved for the new key, and refetches both the list and the player's rank.
	/// </summary>
	string rankKey
	{
		set
		{
			if(_rankKey == value)
			{
				return;
			}

			if(_rankKey != null)
			{
				_dataObjectId = null;
				_dataObject = null;
			}

			_rankKey = value;
			Debug.Log("BmobDatabase rankKey: " + _rankKey);
			if(_rankKey != null)
			{
				// A null or empty result sends the next writeRank down the create path instead of
				// the update path.
				_dataObjectId = Common.StringFromUserDefaults(_rankKey);
				_dataObject = new BmobRank();
				_dataObject.rankKey = _rankKey;
				readRank();
				readSelfRank();
			}
		}
	}

	public void initRank()
	{
		GameObject obj = GameObject.Find("Bmob");
        Object.DontDestroyOnLoad(obj);
		bmobUnity = obj.GetComponent<BmobUnity>();

		rankList = new Dictionary<string, object>();
	}

	/// <summary>
	/// Without force, the call does nothing once a row exists. With force and the same key, the
	/// setter still returns early, so only a different key reloads.
	/// </summary>
	public void startRank(string rankKey, bool force = false)
	{
		if(_dataObject != null && !force)
			return;

		Debug.Log("BmobDatabase startRank, start");
		this.rankKey = rankKey;
		Debug.Log("BmobDatabase startRank, stop");
	}

	public void readRank()
	{
		BmobQuery query = new BmobQuery();

		// Fetches at most the top 200 counts for the current key, highest first.
		query.WhereEqualTo("rankKey", _rankKey)
			.OrderByDescending("count").Limit(200);

		bmobUnity.Find<BmobRank>(TABLENAME, query, (resp,exception) =>
        {
            if(exception != null)
            {
                Debug.Log("查询失败, 失败原因为： " + exception.Message);
            }
            else
            {				
				// The old entries are cleared only on success, so a failed query leaves the
				// previous list in place.
				rankList.Clear();

				List<BmobRank> queryRankList = resp.results;
				foreach(BmobRank queryObject in queryRankList)
				{
					// Skips rows whose count is zero or negative, so players with no score never
					// appear in rankList.
					if(queryObject.count.Get() < double.Epsilon)
						continue;

					Dictionary<string, object> rankObject = new Dictionary<string, object>();
					rankObject["userId"] = queryObject.userId;
					rankObject["restaurantName"] = queryObject.restaurantName;
					rankObject["count"] = queryObject.count.Get();

					// Keyed by userId, so if one user has two rows, the later one overwrites the
					// earlier. Because rows arrive in descending order, the kept count is never
					// higher than the dropped one.
					rankList[queryObject.userId] = rankObject;

					Debug.Log("BmobDatabase readRank, userId:" + queryObject.userId + ", restaurantName:" + queryObject.restaurantName + ", count:" + queryObject.count);
				}

				if (rankChangeEvent != null)
				{
					rankChangeEvent(rankList);
				}
			}
        });
	}

	public void readSelfRank()
	{
		ResourceData resourceData = DataHandler<ResourceDataHandler>.Instance.GetCacheData(ResourceData.TotalResourceGold);
		// With no cached gold total there is nothing to compare against, and selfRank keeps its
		// previous value.
		if(resourceData == null)
			return;

		// Rows with a count at least the player's own, the player's row included, give a 1-based rank.
		BmobQuery query = new BmobQuery();
		query.WhereEqualTo("rankKey", _rankKey).WhereGreaterThanOrEqualTo("count", resourceData.Count);

		bmobUnity.Count<BmobRank>(TABLENAME, query, (resp,exception) =>
		{
			if(exception != null)
			{
				Debug.Log("查询失败, 失败原因为： " + exception.Message);
				return;
			}
			// Example: if three rows have counts 500, 300 and 300 and the player has 300, the
			// count query returns 3, so selfRank is 3.
			selfRank = resp.count;
			if (rankSelfChangeEvent != null)
			{
				rankSelfChangeEvent(selfRank);
			}
		});
	}

	public void writeRank()
	{
		// Does nothing until startRank has set a key and created the row object.
		if(_dataObject == null)
			return;

		Debug.Log("BmobDatabase writeRank start");
		double currentCount = DataHandler<ResourceDataHandler>.Instance.GetCacheData(ResourceData.TotalResourceGold).Count;
		// A zero or negative total is never sent, matching the rows readRank skips.
		if(currentCount <= 0)
			return;

		string currentRestaurantName = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.restaurantName;
		string currentUserId = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;

		Debug.Log("BmobDatabase actualWriteRank.currentUserId:" + currentUserId);
		Debug.Log("BmobDatabase actualWriteRank.currentRestaurantName:" + currentRestaurantName);
		Debug.Log("BmobDatabase actualWriteRank.count:" + currentCount);
		_dataObject.userId = currentUserId;
		_dataObject.restaurantName = currentRestaurantName;
		_dataObject.count = currentCount;

		if(string.IsNullOrEmpty(_dataObjectId))
		{
			// While a create is pending, further calls neither create nor update; the newer values
			// only reach the server on a later call made after the create finishes.
			if(!_createDataObject)
			{
				_createDataObject = true;
				bmobUnity.Create(TABLENAME, _dataObject, (resp,exception) =>
				{
					_createDataObject = false;
					if(exception != null)
					{
						Debug.Log("保存失败, 失败原因为： " + exception.Message);
					}
					else
					{
						Debug.Log("保存成功, @" + resp.createdAt);
						// An id that appeared while the request ran is kept, and the new object id
						// is stored only when none exists. It is saved together with the current
						// rank key, which the rankKey setter uses for its lookup.
						if(string.IsNullOrEmpty(_dataObjectId))
						{
							_dataObjectId = resp.objectId;
							Common.SetStringToUserDefaults(_dataObjectId, _rankKey);
						}
					}
				});
			}
		}
		else
		{
			// Overwrites the existing row with the current name, user id and count; a failure is
			// only logged.
			bmobUnity.Update(TABLENAME, _dataObjectId, _dataObject, (resp,exception) =>
			{
				if(exception != null)
				{
					Debug.Log("修改失败, 失败原因为： " + exception.Message);
				}
			});
		}
	}

	public void testWriteRank()
	{
		double currentCount = DataHandler<ResourceDataHandler>.Instance.GetCacheData(ResourceData.TotalResourceGold).Count;
		if(currentCount <= 0)
			return;

		string currentRestaurantName = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.restaurantName;
		string currentUserId = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;

		Debug.Log("BmobDatabase testWriteRank.currentUserId:" + currentUserId);
		Debug.Log("BmobDatabase testWriteRank.currentRestaurantName:" + currentRestaurantName);

		// Creates 200 separate rows whose user ids and restaurant names get the suffixes _0 to
		// _199.
		for(int i = 0; i < 200; i++)
		{
			BmobRank _dataObject = new BmobRank();
			_dataObject.userId = currentUserId + "_" + i;
			_dataObject.restaurantName = currentRestaurantName + "_" + i;
			// Counts grow by a tenth of the current total per row. With a total of 1000, row 0
			// gets 1000, row 1 gets 1100, and row 199 gets 1000 + 100 * 199 = 20900.
			_dataObject.count = currentCount + currentCount / 10 * i;
			
			bmobUnity.Create(TABLENAME, _dataObject, (resp,exception) =>
			{
				if(exception != null)
				{
					Debug.Log("保存失败, 失败原因为： " + exception.Message);
				}
				else
				{
					Debug.Log("保存成功, @" + resp.createdAt);
				}
			});
		}
	}
}
