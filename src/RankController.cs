/*
 * Fronts one leaderboard backend chosen by rankType, forwarding list and self-rank reads, score
 * writes and change subscriptions to the Firebase or Bmob object. Subclasses supply the period key
 * and end time through updateRankValue. updateRefreshRank counts down to that end and, at zero,
 * recomputes the key and force-restarts the backend, while rankOnFocus does the same on regaining
 * focus. startRank must run first, since it sets rankType and creates the Bmob object that the
 * other calls use.
 */
using UnityEngine;
using System.Collections.Generic;


public enum RankType
{
    None,
    Bmob,
    FireBase
}


public class RankController
{
    public event OnRankUpdate rankUpdateEvent;


    public RankType rankType;

    public FirebaseRankObject fireBaseRankObject { get; private set; }

    public BmobRankObject bmobRankObject { get; private set; }

    public int rankEndTime { get; protected set; }
    public int rankRemainTime { get; protected set; }

    public string rankKey { get; protected set; }



    /// <summary>
    /// With RankType.None this returns null without touching either backend object.
    /// </summary>
    public Dictionary<string, object> rankList
    {
        get
        {
            if (this.rankType == RankType.FireBase)
            {
                return this.fireBaseRankObject.rankList;
            }
            else if (this.rankType == RankType.Bmob)
            {
                return this.bmobRankObject.rankList;
            }
            return null;
        }
    }


    /// <summary>
    /// With RankType.None this returns 0 without touching either backend object.
    /// </summary>
    public int selfRank
    {
        get
        {
            if (this.rankType == RankType.FireBase)
            {
                return this.fireBaseRankObject.selfRank;
            }
            else if (this.rankType == RankType.Bmob)
            {
                return this.bmobRankObject.selfRank;
            }
            return 0;
        }
    }



    public void startRank()
    {
        // The key is computed before the backend starts, so startRank receives the current
        // period's key.
        updateRankValue();

        this.rankType = RankType.Bmob;
        this.bmobRankObject = new BmobRankObject();
        this.bmobRankObject.initRank();
        this.bmobRankObject.startRank(this.rankKey);
    }

    public void startBmobRank()
    {
        this.bmobRankObject.startRank(this.rankKey);
    }

    public void readRank()
    {
        // For Firebase only the self rank is fetched, since its list is kept current by the
        // ValueChanged listener; Bmob needs both reads.
        if (this.rankType == RankType.FireBase)
        {
            this.fireBaseRankObject.readSelfRank();
        }
        else if (this.rankType == RankType.Bmob)
        {
            this.bmobRankObject.readSelfRank();
            this.bmobRankObject.readRank();
        }
    }


    public void updateRank()
    {
        // startRank does nothing once the backend is running, so in that case this call only
        // writes the player's current score.
        if (this.rankType == RankType.FireBase)
        {
            fireBaseRankObject.startRank(this.rankKey);
            fireBaseRankObject.writeRank();
        }
        else if (this.rankType == RankType.Bmob)
        {
            bmobRankObject.startRank(this.rankKey);
            bmobRankObject.writeRank();
        }
    }

    public void updateRefreshRank()
    {
        // A rankEndTime of 0 skips the countdown, and the base updateRankValue never sets it. With
        // end 1000 and now 940, 60 seconds remain; once now passes 1000, Max clamps the result to
        // 0 and the period rolls over.
        if (this.rankEndTime > 0)
        {
            this.rankRemainTime = Mathf.Max(this.rankEndTime - DataTimeConvert.greenwichTimestampInt(NTPManger.Instance.NowTime), 0);


            if (this.rankRemainTime == 0)
            {
                updateRankValue();

                if (this.rankType == RankType.FireBase)
                {
                    // rankKey is recomputed above, so the forced restart uses the new period's key.
                    fireBaseRankObject.startRank(this.rankKey, true);
                }
                else if (this.rankType == RankType.Bmob)
                {
                    bmobRankObject.startRank(this.rankKey, true);
                }
            }
        }

        // Raised on every call, whether or not the period changed, so listeners can redraw the
        // countdown.
        if (this.rankUpdateEvent != null) { this.rankUpdateEvent(); }
    }

    public virtual void updateRankValue()
    {

    }

    public void rankOnFocus(bool focusStatus)
    {
        // Losing focus is ignored; regaining it recomputes the key in case the period ended while
        // the app was away.
        if (!focusStatus)
            return;

        updateRankValue();

        if (this.rankType == RankType.FireBase)
        {
            fireBaseRankObject.startRank(this.rankKey, true);
        }
        else if (this.rankType == RankType.Bmob)
        {
            bmobRankObject.startRank(this.rankKey, true);
        }
    }


    public void registerRankUpdate(OnRankUpdate onRankUpdate)
    {
        this.rankUpdateEvent += onRankUpdate;
    }

    public void removeRegisterRankUpdate(OnRankUpdate onRankUpdate)
    {
        this.rankUpdateEvent -= onRankUpdate;
    }


    public void registerRankChange(OnRankChange onRankChange)
    {
        // Handlers attach to whichever object is current now, so this must follow startRank; with
        // None nothing is registered, and a later backend switch leaves them on the old object.
        if (this.rankType == RankType.FireBase)
        {
            this.fireBaseRankObject.rankChangeEvent += onRankChange;
        }
        else if (this.rankType == RankType.Bmob)
        {
            this.bmobRankObject.rankChangeEvent += onRankChange;
        }
    }

    public void removeRegisterRankChange(OnRankChange onRankChange)
    {

        if (this.rankType == RankType.FireBase)
        {
            this.fireBaseRankObject.rankChangeEvent -= onRankChange;
        }
        else if (this.rankType == RankType.Bmob)
        {
            this.bmobRankObject.rankChangeEvent -= onRankChange;
        }
    }

    public void testWriteRank()
    {
        if (this.rankType == RankType.FireBase)
        {
            fireBaseRankObject.testWriteRank();
        }
        else if (this.rankType == RankType.Bmob)
        {
            bmobRankObject.testWriteRank();
        }
    }

}
