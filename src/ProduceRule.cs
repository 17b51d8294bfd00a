/*
 * Creates foods on timers while the game runs, and does nothing while guide 1 is active. Each
 * progress tick retries queued produce entries once per unit of time and makes one auto food when
 * NTP time passes a target. It also runs each chef's gold-plate and silver-plate timers and
 * refills foods when mainData flags it. Chef skills can raise the auto food's id or add copies,
 * and created foods are tagged with a chef id plus 1000, 2000, 3000 or 4000. startGame must run
 * first to load the queue, interval and target and to subscribe to chef selection; stopGame
 * unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;


public class ProduceRule : Rule
{

    private double _targetAutoProduceTime;
    private double _delay;
    private int _lastOfflineTime;
    private int _autoProduceIndex;
    private float _currentProduceDelay;
    /// <summary>
    /// Queue from FoodDataHandler; an entry stays until createFoodByOperate reports that it was
    /// created.
    /// </summary>
    private List<FoodProduceData> _produceDatas;   

    public ProduceRule(Dictionary<string, object> parameters) : base(parameters)
    {
    }

    public override void startGame()
    {
        base.startGame();
        _produceDatas = DataHandler<FoodDataHandler>.Instance.produceDatas;
        _delay = mainData.produceInterval;
        // The target is an absolute NTP time, which autoProduceUpdate compares with the integer
        // time.
        _targetAutoProduceTime = NTPManger.Instance.doubleTime + _delay;
        mainData.selectChefEvent += onSelectChefEvent;
    }

    public override void progressUpdate(float dt)
    {
        base.progressUpdate(dt);
        if (DataHandler<GuideDataHandler>.Instance.IsGuide1)
        {
            return;
        }
        produceUpdate(dt);
        autoProduceUpdate(dt);
        chefSkillProduceUpdate(dt);
        fillFoodByOperateUpdate(dt);
    }

    public override void stopGame()
    {
        mainData.selectChefEvent -= onSelectChefEvent;
        _produceDatas = null;
        base.stopGame();
    }

    private void onSelectChefEvent()
    {
        // Only the interval changes here; the pending target keeps its time until the next auto
        // food is made.
        _delay = mainData.produceInterval;
    }

    private void chefSkillProduceUpdate(float dt)
    {
        // Each gold-plate chef keeps its own timer. When the timer reaches the configured duration
        // it restarts at 0 and claims the reward list chosen by currentMaxId minus 1, clamped to
        // the array. For example, currentMaxId 1 picks entry 0, and any value past the end picks
        // the last entry.
        foreach (ChefData item in mainData.chefProduceGoldPlateDatas.ToArray)
        {
            item.currentProduceGoldPlateDelay += dt;

            if (item.currentProduceGoldPlateDelay >= item.Config.skillConfig.produceGoldPlateSkillConfig.duration)
            {
                item.currentProduceGoldPlateDelay = 0;
                List<ObjectKeyCount>[] objectKeyCounts = item.Config.skillConfig.produceGoldPlateSkillConfig.rewards;
                List<ObjectKeyCount> reward = objectKeyCounts[Mathf.Clamp(mainData.currentMaxId - 1, 0, objectKeyCounts.Length - 1)];
                mainData.claimRewardListByParameters(reward, new ClaimRewardParameters(false, 3000 + item.id, false, 0, false, false));
            }
        }

        foreach (ChefData item in mainData.chefProduceSilverPlateDatas.ToArray)
        {
            item.currentProduceSilverPlateDelay += dt;

            if (item.currentProduceSilverPlateDelay >= item.Config.skillConfig.produceSilverPlateSkillConfig.duration)
            {
                item.currentProduceSilverPlateDelay = 0;
                int foodAutoId = mainNode.mainData.getFoodAutoId();
                for (int j = 0; j < item.Config.skillConfig.produceSilverPlateSkillConfig.count; j++)
                {
                    // The configured count of foods with one shared auto id are created, each
                    // tagged 1000 plus the chef id.
                    unitMgr.createFoodByOperate(foodAutoId, 1000 + item.id);
                }
            }
        }
    }

    private void autoProduceUpdate(float dt)
    {
        int nowTime = NTPManger.Instance.time;

        // At most one auto food is made per call, even after several intervals, because the next
        // target is set from now and not from the old target.
        if (_targetAutoProduceTime < nowTime)
        {
            _targetAutoProduceTime = nowTime + _delay;
            bool isSkill = false;
            int extraLevel = 0;
            int source = 0;

            // The first auto food, at index 0, never gets chef bonuses.
            if (_autoProduceIndex > 0)
            {
                foreach (ChefData item in mainData.chefUpgradeDatas.ToArray)
                {
                    // A chef fires when the index is a multiple of count plus 1; count 3 fires at
                    // index 4, 8 and 12. Otherwise it can still fire by using up one of its
                    // extraNumber uses, which is then saved. The first chef that fires sets the
                    // bonus and ends the loop.
                    int checkVal = _autoProduceIndex % (item.Config.skillConfig.upgradeSkillConfig.count + 1);
                    bool adCheck = checkVal == 0;

                    if (!adCheck)
                    {
                        if (item.upgradeSkillExtraNumber < item.Config.skillConfig.upgradeSkillConfig.extraNumber)
                        {
                            item.upgradeSkillExtraNumber = item.upgradeSkillExtraNumber + 1;
                            mainData.saveChef();
                            adCheck = true;
                        }
                    }

                    if (adCheck)
                    {
                        isSkill = true;
                        extraLevel = item.Config.skillConfig.upgradeSkillConfig.extraLevel;
                        source = item.id;
                        break;
                    }
                }
            }

            // The auto id is raised by extraLevel but capped at currentMaxId; a base of 5 plus 2
            // with a max of 6 gives 6.
            int autoId = Mathf.Min(mainNode.mainData.getFoodAutoId() + extraLevel, mainData.currentMaxId);

            // Source 3 tags an auto food without a skill, and 4000 plus the chef id tags one from
            // the upgrade skill.
            unitMgr.createFoodByOperate(autoId, isSkill ? 4000 + source : 3);

            if (_autoProduceIndex > 0)
            {
                // Unlike the upgrade loop, every produce chef that fires adds its extraCount
                // foods. They are tagged 2000 plus the chef id when the auto food was upgraded,
                // and 1000 plus the chef id otherwise.
                foreach (ChefData item in mainData.chefProduceDatas.ToArray)
                {
                    int checkVal = _autoProduceIndex % (item.Config.skillConfig.produceSkillConfig.count + 1);
                    bool adCheck = checkVal == 0;

                    if (!adCheck)
                    {
                        if (item.produceSkillExtraNumber < item.Config.skillConfig.produceSkillConfig.extraNumber)
                        {
                            item.produceSkillExtraNumber = item.produceSkillExtraNumber + 1;
                            mainData.saveChef();
                            adCheck = true;
                        }
                    }

                    if (adCheck)
                    {
                        for (int i = 0; i < item.Config.skillConfig.produceSkillConfig.extraCount; i++)
                        {
                            unitMgr.createFoodByReward(autoId, (isSkill ? 2000 : 1000) + item.id, true);
                        }

                    }
                }
            }

            _autoProduceIndex++;
         }
    }

    private void produceUpdate(float dt)
    {
        _currentProduceDelay += dt;
        // Retries run only once the accumulated dt reaches 1, and the counter then restarts at 0,
        // so 1.05 drops its 0.05 remainder.
        if (_currentProduceDelay < 1)
        {
            return;
        }

        _currentProduceDelay = 0;
        bool create = false;
        foreach (FoodProduceData item in _produceDatas)
        {
            bool created = unitMgr.createFoodByOperate(item.id, item.source);
            if (created)
            {
                // Entries are marked during the loop and removed afterwards, so the list is not
                // changed while it is being enumerated. Food data is saved only when something was
                // created.
                item.deleteLater = true;
                create = true;
            }
        }

        if (create)
        {
            _produceDatas.RemoveAll(x => x.deleteLater);
            mainData.saveFood();
        }
    }

    private void fillFoodByOperateUpdate(float dt)
    {
        if (!mainData.needFillFoodByOperate)
        {
            return;
        }
        // The flag is cleared before the fill, so one request gives one fill, which starts at the
        // first auto id with source 3.
        mainData.needFillFoodByOperate = false;
        int beginId = mainData.getFirstFoodAutoId();
        unitMgr.fillFoodByOperate(beginId, 3);
    }
}
