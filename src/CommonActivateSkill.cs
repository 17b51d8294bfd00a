/*
 * Plays a reveal sequence for a food whose data is in activate status. In Prepare the food is
 * hidden under a lid animation, PrepareOver plays a second lid animation, Stay plays an effect,
 * and Over ends the skill. The update hooks count each stage's length from an animation's returned
 * value or a fixed wait, and a click during PrepareOver jumps ahead to Stay. Foods in any other
 * status, and quick-buy foods, go straight to Over. The lid node exists from Prepare until Stay,
 * and updatePosition keeps it on the food.
 */
using FairyGUI;
using UnityEngine;
using Spine.Unity;
using EducationUI;

public class CommonActivateSkill : ActivateSkill
{
    /// <summary>
    /// Set on entering Prepare and cleared on entering Stay; it is null outside that span, which
    /// updatePosition checks.
    /// </summary>
    private FoodLidNode _lidNode;

    public CommonActivateSkill()
    {

    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        Food food = (Food)this.unit;

        // Only foods stored as Activate get the sequence, and only their displayed status is
        // synced here first. Every other food enters Over at once, which sets _normalOver without
        // touching foodStatus.
        if (food.foodData.status == FoodStatus.Activate)
        {
            food.foodStatus = food.foodData.status;

            if (food.foodData.source != FoodSource.QuickBuy)
            {
                status = ActivateSkillStatus.Prepare;
            }
            else
            {
                status = ActivateSkillStatus.Over;
            }
        }
        else
        {
            status = ActivateSkillStatus.Over;
        }
    }

    protected override void runPrepareAction()
    {
        base.runPrepareAction();

        Food food = (Food)unit;
        // The real food node stays invisible until updateToFinalStatus sets alpha back to 1.
        unit.node.alpha = 0;

        _lidNode = FoodLidNode.CreateInstance();
        unit.node.parent.AddChild(_lidNode);

        _lidNode.xy = unit.node.xy;

        // With byData the nested assignment enters PrepareOver before the chef setup below runs,
        // so _delay comes from runPrepareOverAction and no Prepare animation is started.
        if (food.byData)
        {
            status = ActivateSkillStatus.PrepareOver;
        }
        else
        {
            // Sources missing from PlateTypes count as silver. Gold plays "ui3" and the others
            // play "ui1", and the value returned becomes the Prepare limit that updatePrepare
            // compares with _currentDelay.
            int plateType = DictionaryConvert.objectValue(FoodSource.PlateTypes, food.foodData.source, FoodSource.PlateTypeSilver);
            _delay = _lidNode.sa.setAnimation(plateType == FoodSource.PlateTypeGold ? "ui3" : "ui1");
        }

        // Sources in these bands carry a chef id as an offset. For example, source 1005 shows chef
        // 5 and source 4012 shows chef 12. Edge values such as 1000 or 1999 match no branch and
        // leave chefNode as it was.
        if (food.foodData.source > 1000
            && food.foodData.source < 1999)
        {
            _lidNode.chefNode.visible = true;
            _lidNode.chefNode.reloadChef(mainData.getChefUIDataById(food.foodData.source - 1000).data);
        }
        else if (food.foodData.source > 2000
                && food.foodData.source < 2999)
        {
            _lidNode.chefNode.visible = true;
            _lidNode.chefNode.reloadChef(mainData.getChefUIDataById(food.foodData.source - 2000).data);
        }
        else if (food.foodData.source > 4000
                && food.foodData.source < 4999)
        {
            _lidNode.chefNode.visible = true;
            _lidNode.chefNode.reloadChef(mainData.getChefUIDataById(food.foodData.source - 4000).data);
        }
        else if (food.foodData.source > 3000
                && food.foodData.source < 3999)
        {
            _lidNode.chefNode.visible = true;
            _lidNode.chefNode.reloadChef(mainData.getChefUIDataById(food.foodData.source - 3000).data);
        }
    }

    protected override void runPrepareOverAction()
    {
        base.runPrepareOverAction();
        Food food = (Food)unit;
        int plateType = DictionaryConvert.objectValue(FoodSource.PlateTypes, food.foodData.source, FoodSource.PlateTypeSilver);
        _lidNode.sa.setAnimation(plateType == FoodSource.PlateTypeGold ? "ui4" : "ui2");

        // The guide food waits 30 and others wait 8, in the same units as dt, unless a click moves
        // to Stay first.
        _delay = food.foodData.source == FoodSource.Guide ? 30 : 8;

        GuideDataHandler.PostNotification("FoodActivatePrepareOverNotification", null, null);
    }

    protected override void runStayAction()
    {
        base.runStayAction();
        if (_lidNode != null)
        {
            // base.runStayAction has already restored the food's alpha and saved data through
            // updateToFinalStatus, so the lid can go now.
            FairyGUIChild.removeFromParent(_lidNode, true);
            _lidNode = null;
        }

        SkeletonAnimation se = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_402", 2f, null, false);
        unit.node.parent.AddChild(se.graph);
        se.graph.xy = unit.node.xy;
        // The value returned by the removal animation sets how long Stay lasts before Over.
        _stayDelay = se.runRemoveActionByAnimation("ui1", true);

        GuideDataHandler.PostNotification("FoodActivateStayNotification", null, null);
    }

    protected override void runOverAction()
    {
        base.runOverAction();
    }

    protected override void updatePrepare(float dt)
    {
        base.updatePrepare(dt);
        // Each stage hook adds dt and compares it with its own limit. The setter zeroes the
        // counter on every transition, so each stage is timed from its own start.
        _currentDelay += dt;
        if (_currentDelay >= _delay)
        {
            status = ActivateSkillStatus.PrepareOver;
        }
    }

    protected override void updatePrepareOver(float dt)
    {
        base.updatePrepareOver(dt);
        _currentDelay += dt;
        if (_currentDelay >= _delay)
        {
            status = ActivateSkillStatus.Stay;
        }
    }

    protected override void updateStay(float dt)
    {
        base.updateStay(dt);
        _currentDelay += dt;
        if (_currentDelay >= _stayDelay)
        {
            status = ActivateSkillStatus.Over;
        }
    }

    public override void onClick()
    {
        // A click only matters in PrepareOver, where it cuts the wait short; in other stages only
        // the base handler runs.
        if (_status == ActivateSkillStatus.PrepareOver)
        {
            status = ActivateSkillStatus.Stay;
        }

        base.onClick();
    }

    protected override void updateToFinalStatus()
    {
        // This guard makes the restore and save happen once, whether it is reached from Stay entry
        // or from stop.
        if (_isFinalStatus)
        {
            return;
        }
        _isFinalStatus = true;
        unit.node.alpha = 1;

        Food food = (Food)unit;

        // A displayed status of 1 is promoted to a stored status of 2 before syncing back; any
        // other value keeps the stored status.
        if (food.foodStatus == 1)
        {
            food.foodData.status = 2;
        }

        food.foodStatus = food.foodData.status;
        base.updateToFinalStatus();
    }

    public override void updatePosition()
    {
        base.updatePosition();

        // Keeps the lid over the food when the food moves.
        if (_lidNode != null)
        {
            _lidNode.xy = unit.node.xy;
        }
    }
}
