/*
 * Keeps a Firebase Realtime Database leaderboard under rank/<key>, holding the top entries by
 * count and the player's own position derived from their cached gold. Setting the private rankKey
 * is the single point that swaps the database reference and live query, attaches the ValueChanged
 * listener and triggers the first reads, and startRank is the public way in. readRank and
 * rankValueChanged both replace rankList and raise rankChangeEvent, readSelfRank sets selfRank and
 * raises rankSelfChangeEvent, and writeRank stores the player's entry under their user id.
 */
using UnityEngine;
using System.Collections.Generic;
using Firebase;
using Firebase.Database;



public class FirebaseRankObject
{

    public event OnRankChange rankChangeEvent;
    public event OnSelfRankChange rankSelfChangeEvent;

    public Dictionary<string, object> rankList { get; private set; }
    public int selfRank { get; private set; }

    private DatabaseReference _rankRefrence;
    private Query _rankQuery;

    private string _rankKey;
    /// <summary>
    /// Comparing with the current key first keeps a repeated value from attaching a second listener
    /// or re-reading. Any old query is detached before the new one is built, and assigning null
    /// only tears down without starting anything.
    /// </summary>
    private string rankKey
    {
        get { return _rankKey; }
        set
        {
            if (_rankKey == value)
            {
                return;
            }

            if (_rankKey != null)
            {
                _rankRefrence = null;
                _rankQuery.ValueChanged -= this.rankValueChanged;
                _rankQuery = null;
            }

            _rankKey = value;
            Debug.Log("FirebaseDatabase rankKey: " + _rankKey);

            if (_rankKey != null)
            {
                _rankRefrence = GameSDK.ChannelManager.RootDatabaseReference.Child("rank").Child(_rankKey);
                // Ordering by count ascending and taking the last 100 keeps the 100 highest
                // scores.
                _rankQuery = _rankRefrence.OrderByChild("count").LimitToLast(100);
                _rankQuery.ValueChanged += this.rankValueChanged;

                readRank();
                readSelfRank();
            }
        }
    }


    public FirebaseRankObject()
    {

    }

    public void initRank()
    {

    }


    public void startRank(string rankKey, bool force = false)
    {
        // Once a reference exists, further calls are ignored unless force is set; even with force,
        // an unchanged key hits the setter's early return, so no new reads are issued.
        if (_rankRefrence != null && !force)
        {
            return;
        }

        Debug.Log("FirebaseDatabase startRank, start");
        // If the root reference is not ready, the key is not stored and _rankRefrence stays null,
        // so a later call can still start the board.
        if (GameSDK.ChannelManager.RootDatabaseReference != null)
        {
            this.rankKey = rankKey;
        }

        Debug.Log("FirebaseDatabase startRank, stop");
    }

    public void readRank()
    {
        if (_rankQuery == null)
        {
            return;
        }
        Debug.Log("FirebaseDatabase readRank");
        // One-shot fetch of the same top-100 query; rankValueChanged also refreshes rankList
        // whenever the listener fires.
        _rankQuery.GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                Debug.Log("FirebaseDatabase rankQuery, fault");
            }
            else if (task.IsCompleted)
            {
                DataSnapshot s1 = task.Result;

                this.rankList = ObjectConvert.toDictionary(task.Result.Value);

                Debug.Log("FirebaseDatabase rankQuery, this.rankList:" + this.rankList.Count);

                if (this.rankChangeEvent != null) { this.rankChangeEvent(this.rankList); }
            }
        }); 
    }


    public void readSelfRank()
    {

        if (_rankRefrence == null)
        {
            return;
        }

        // Without cached gold data no self-rank query is issued and selfRank keeps its last value.
        ResourceData resourceData = DataHandler<ResourceDataHandler>.Instance.GetCacheData((int)StandardResourceType.Resource_Gold);
        if (resourceData == null)
        {
            return;
        }
        // StartAt on count returns every entry whose count is at least the player's gold, so their
        // number is the player's position; with gold 500 and entries 800, 600 and the player's own
        // 500, the count is 3. Unlike the top-100 query, this one has no limit.
        Query selfRankQuery = _rankRefrence.OrderByChild("count").StartAt(resourceData.Count);
        selfRankQuery.GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                Debug.Log("FirebaseDatabase selfRankQuery, fault");
            }
            else if (task.IsCompleted)
            {
                DataSnapshot s1 = task.Result;

                var tempList = ObjectConvert.toDictionary(task.Result.Value);

                this.selfRank = tempList.Count;
              
                Debug.Log("FirebaseDatabase selfRankQuery, this.selfRank:" + this.selfRank);

                if (this.rankSelfChangeEvent != null) { this.rankSelfChangeEvent(this.selfRank); }
            }
        });
    }

    public void writeRank()
    {
        Debug.Log("FirebaseDatabase writeRank start");
        if (_rankRefrence == null)
        {
            return;
        }

        ResourceData data = DataHandler<ResourceDataHandler>.Instance.GetCacheData((int)(StandardResourceType.Resource_Gold));
        double currentRankValue = data.Count;
        // Zero or negative gold is never written, so such players get no entry.
        if (currentRankValue <= 0)
        {
            return;
        }
        string currentRestaurantName = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.restaurantName;
        string currentUserId = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;
       
        Debug.Log("FirebaseDatabase actualWriteRank.currentUserId:" + currentUserId);
        Debug.Log("FirebaseDatabase actualWriteRank.currentRestaurantName:" + currentRestaurantName);
        Debug.Log("FirebaseDatabase actualWriteRank.count:" + currentRankValue);

        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo["userId"] = currentUserId;
        userInfo["restaurantName"] = currentRestaurantName;
        userInfo["count"] = currentRankValue;
        // Keying the child by user id makes each write overwrite that player's previous entry
        // instead of adding another.
        _rankRefrence.Child(currentUserId).SetValueAsync(userInfo);

    }

    void rankValueChanged(object sender, ValueChangedEventArgs args)
    {
        
        // On a database error the previous rankList is kept and no subscriber is notified.
        if (args.DatabaseError != null)
        {
            Debug.LogError("FirebaseDatabase rankValueChanged error:" + args.DatabaseError.Message);
            return;
        }
        this.rankList = ObjectConvert.toDictionary(args.Snapshot.Value);

        Debug.Log("FirebaseDatabase rankValueChanged, this.rankList:" + this.rankList.Count);

        if (this.rankChangeEvent != null) { this.rankChangeEvent(this.rankList); }
    }



    public void testWriteRank()
    {
        startRank(rankKey);
        if (_rankRefrence == null)
        {
           
            return;
        }

        ResourceData data = DataHandler<ResourceDataHandler>.Instance.GetCacheData((int)(StandardResourceType.Resource_Gold));
        double currentRankValue = data.Count;
        if (currentRankValue <= 0)
        {
            return;
        }
        string currentRestaurantName = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.restaurantName;
        string currentUserId = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;

        Debug.Log("FirebaseDatabase testWriteRank.currentUserId:" + currentUserId);
        Debug.Log("FirebaseDatabase testWriteRank.currentRestaurantName:" + currentRestaurantName);


        // Writes 200 synthetic entries with ids suffixed _0 to _199, each count raised by a tenth
        // of the player's gold per step; with gold 1000, entry 5 gets 1500 and entry 199 gets
        // 20900.
        for (int i = 0; i < 200; ++i)
        {
            string tempUserId = currentUserId + "_" + i;
            Dictionary<string, object> userInfo = new Dictionary<string, object>();
            userInfo["userId"] = tempUserId;
            userInfo["restaurantName"] = currentRestaurantName + "_" + i;
            userInfo["count"] = currentRankValue + ((currentRankValue / 10) * i);
            _rankRefrence.Child(tempUserId).SetValueAsync(userInfo);

        }


    }



}
