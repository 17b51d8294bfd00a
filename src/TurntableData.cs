/*
 * Runtime turntable state: spins left, position in the fixed reward sequence, the random pool not
 * yet drawn and the refresh timer. It is loaded from saved data or fresh from a TurntableConfig;
 * both paths reset cacheData, which toDictionary then fills. getRewards picks a reward id without
 * consuming it, and claimRewards consumes the same choice, so they are called as a pair.
 * updateByNtpTime adds spins as the timer elapses, up to limitCount. It raises the update and over
 * events and schedules or cancels the local notification.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TurntableData
{

  public TurntableConfig config { get; private set; }

  /// <summary>
  /// 当前的次数
  /// </summary>
  public int currentCount { get; private set; }
  /// <summary>
  /// 奖励顺序序号
  /// </summary>
  public int rewardSequenceIndex { get; private set; }
  /// <summary>
  /// 随机奖励顺序序列
  /// </summary>
  public List<int> rewardRandomSequence { get; private set; }
  /// <summary>
  /// 刷新时间
  /// </summary>
  public int refreshTargetTime { get; private set; }
  /// <summary>
  /// 刷新时间
  /// </summary>
  public int refreshRemainTime { get; private set; }

  /// <summary>
  /// Pool index from the last random getRewards. claimRewards removes that entry and sets this to
  /// -1.
  /// </summary>
  public int currentRewardRandomIndex{get;private set;}

  /// <summary>
  /// 次数上限
  /// </summary>
  public int limitCount
  {
    // The limit is the config value plus the turntable addition from ChefDataHandler, so it can
    // change without a reload.
    get {
      return DataHandler<ChefDataHandler>.Instance.turntableAddition + this.config.limitCount;
    }
  }

  /// <summary>
  /// 刷新转盘事件
  /// </summary>
  public event OnTurntableRefreshUpdate onTurntableRefreshUpdateEvent;

  public event OnTurntableRefreshOver onTurntableRefreshOverEvent;

  /// <summary>
  /// Created by updateValue, so toDictionary needs one of the reload methods to have run first.
  /// </summary>
  private Dictionary<string, object> cacheData;
  /// <summary>
  /// Set on reload and whenever a spin is spent. It is cleared once a notification is scheduled.
  /// </summary>
  private bool _needRegisterNotification;

  /// <summary>
  /// 通过数据读取物品信息
  /// </summary>
  /// <param name="parameters">读取参数</param>
  public void reloadDataByData(Dictionary<string, object> parameters, TurntableConfig config)
  {
    this.config = config;
    this.currentCount = DictionaryConvert.intValue(parameters, "currentCount", 0);
    this.rewardSequenceIndex = DictionaryConvert.intValue(parameters, "rewardSequenceIndex", 0);
    this.rewardRandomSequence = new List<int>();
    List<object> tempRewardRandomIndexSequence = DictionaryConvert.listValue(parameters, "rewardRandomSequence", null);
    // Saved data must contain rewardRandomSequence, the random ids still undrawn.
    foreach(object item in tempRewardRandomIndexSequence)
    {
      rewardRandomSequence.Add(ObjectConvert.toInt(item, 0));
    }
    this.refreshTargetTime = DictionaryConvert.intValue(parameters, "refreshTargetTime", 0);
    this.updateValue();
  }

  /// <summary>
  /// 通过配置转盘信息
  /// </summary>
  public void reloadDataByConfig(TurntableConfig config)
  {
    this.config = config;
    this.currentCount = this.config.initCount;
    this.rewardSequenceIndex = 0;
    this.rewardRandomSequence = new List<int>();
    // A copy, so removals don't alter the config's pool.
    this.rewardRandomSequence.AddRange(this.config.rewardRandomList);
    this.refreshTargetTime = 0;
    this.updateValue();
  }
  private void updateValue()
  {
    cacheData = new Dictionary<string, object>();
    _needRegisterNotification = true;
  }


  /// <summary>
  /// 刷新随机奖励顺序列表
  /// </summary>
  private void refreshRewardRandomSequence()
  {
    // The pool is refilled only when empty, so each id in it is drawn once per cycle. Pool [3,3,5]
    // yields 3, 3 and 5 before repeating, provided each draw is claimed.
    if(rewardRandomSequence.Count > 0)
    {
      return;
    }
    // 刷新列表的前提就是所有的东西都拿到了
    rewardRandomSequence.AddRange(this.config.rewardRandomList);
  }

  public bool checkCountEnough()
  {
    return this.currentCount > 0;
  }

  public List<ObjectKeyCount> getRewards(int foodId, out int id)
  {
    int tempId = 0;
    if(this.rewardSequenceIndex < this.config.rewardSequenceList.Length)
    {
      tempId = this.config.rewardSequenceList[this.rewardSequenceIndex];
    }
    else
    {
      refreshRewardRandomSequence();
      // The pool is non-empty here unless the config's random list is empty.
      currentRewardRandomIndex = IntConvert.toWDRandomIndex(this.rewardRandomSequence.Count);
      tempId = this.rewardRandomSequence[currentRewardRandomIndex];
    }
    id = tempId;
    // The chosen id must be a key of config.rewardList.
    List<ObjectKeyCount>[] tempRewardList = this.config.rewardList[tempId];

    // foodId is a 1-based tier, clamped into range: foodId 0 uses index 0, and foodId 9 with 5
    // entries uses index 4.
    return tempRewardList[Mathf.Clamp(foodId - 1, 0, tempRewardList.Length - 1)];
  } 

  /// <summary>
  /// 领取
  /// </summary>
  public void claimRewards()
  {
    // Takes the same branch as getRewards. In the random phase a second claim does nothing,
    // because the index is already -1.
    if(this.rewardSequenceIndex < this.config.rewardSequenceList.Length)
    {
      rewardSequenceIndex ++;
    }
    else
    {
      if(currentRewardRandomIndex >= 0 && currentRewardRandomIndex < rewardRandomSequence.Count)
      {
        rewardRandomSequence.RemoveAt(currentRewardRandomIndex);
      }
      currentRewardRandomIndex = -1;
    }
  }

  /// <summary>
  /// 通过增量刷新次数
  /// </summary>
  public void updateCountByAddition(int addition)
  {
    if(addition > 0)
    {
      currentCount += addition;           
    }
    else if(addition < 0)
    {
      // A negative addition doesn't subtract; it raises the count to at least limitCount. Example:
      // current 2 and limit 5 give 5, and current 7 stays 7.
      currentCount = Mathf.Max(currentCount, limitCount);
    }    
  }

  /// <summary>
  /// 消耗统计数据
  /// </summary>
  public bool expendCount()
  {
    // No spin is spent at 0.
    if(this.currentCount == 0)
    {
      return false;
    }
    this.currentCount --;

    // Spending changes when the count will be full again, so the notification is rescheduled.
    _needRegisterNotification = true;
    return true;
  }

  /// <summary>
  /// 刷新转盘
  /// </summary>
  private void refreshTurntableUpdate()
  {
    if(onTurntableRefreshUpdateEvent != null)
    {
      onTurntableRefreshUpdateEvent();
    }
  }

  private void refreshTurntableOver()
  {
    // Stops the timer, raises both events and cancels notification 2.
    refreshRemainTime = 0;
    this.refreshTargetTime = 0;
    if(onTurntableRefreshUpdateEvent != null)
    {
      onTurntableRefreshUpdateEvent();
    }

    if(onTurntableRefreshOverEvent != null){
      onTurntableRefreshOverEvent();
    }

    SingletonData<NotificationManager>.Instance.CancelNotification(2);
  }
  /// <summary>
  /// 根据NTP的时间来刷新统计数据
  /// </summary>
  public bool updateByNtpTime(int ntpTime)
  {
    // No timer running: nothing happens when full. Otherwise a timer starts from
    // NTPManger.Instance.time rather than the ntpTime argument.
    if(refreshTargetTime == 0)
    {
      if(this.currentCount >= this.limitCount)
      {
        return false;
      }
      this.refreshTargetTime = NTPManger.Instance.time + config.refreshTime;
      _needRegisterNotification = true;
    }
    else if(this.currentCount >= this.limitCount)
    {
      refreshTurntableOver();
      return true;
    }

    bool tempRefreshedTurntable = false;
    //刷新剩余时间
    if(ntpTime >= refreshTargetTime)
    {
      // One spin is added for the reached target plus one for each whole refreshTime past it,
      // capped at the limit. Example: refreshTime 600, target 1000 and ntp 2300 give tempValue
      // 1300, tempMoreCount 2 and +3 spins.
      int tempStartCount = 1;
      int tempValue = ntpTime - refreshTargetTime;
      int tempMoreCount = tempValue / config.refreshTime;
      currentCount = Mathf.Min(limitCount, currentCount + tempStartCount + tempMoreCount);

      refreshTurntableOver();
      //如果没有达到上限，那么再次刷新时间
      if(this.currentCount < this.limitCount)
      {
        // Continuing the example: 1300 - 1200 = 100 has elapsed in the current period, so 500
        // remains and the new target is 2800.
        tempValue -= config.refreshTime * tempMoreCount;
        refreshRemainTime = config.refreshTime - tempValue;
        refreshTargetTime = ntpTime + refreshRemainTime;
        refreshTurntableUpdate();
      }

      tempRefreshedTurntable = true;
    }
    else
    {     
      this.refreshRemainTime = this.refreshTargetTime - ntpTime;
      refreshTurntableUpdate();
    }

    if(_needRegisterNotification && this.currentCount < this.limitCount)
    {
      // Seconds until full: the current remainder plus one refreshTime for each further spin. With
      // remain 500, refreshTime 600, limit 5 and count 2, that is 500 + 1200 = 1700.
      SingletonData<NotificationManager>.Instance.ScheduleTurntable(
        refreshRemainTime + config.refreshTime * (limitCount - this.currentCount - 1));
      _needRegisterNotification = false;

    }
    // True when spins were added or a full count stopped the timer.
    return tempRefreshedTurntable;
  
  }

  public Dictionary<string, object> toDictionary()
  {
    cacheData["currentCount"] = this.currentCount;
    cacheData["rewardSequenceIndex"] = this.rewardSequenceIndex;
    // The live list itself is stored, not a copy.
    cacheData["rewardRandomSequence"] = this.rewardRandomSequence;
    cacheData["refreshTargetTime"] = this.refreshTargetTime;
    return cacheData;
  }

}
