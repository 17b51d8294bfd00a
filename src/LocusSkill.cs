/*
 * Moves a food's pooled circle node around the table loop on every tick. The node advances by
 * speed times the game speed multiplier times dt, and the table path sets its new position,
 * direction and rotation. A node in Food state that heads in direction 2 and enters the reward
 * area becomes a Plate and pays gold. A Plate that heads in direction 0 and enters the start area
 * turns back into Food. startCircle takes the node from the pool, and it is returned by
 * stopCircle, stop, or a click on a food in status 3; isDone is always false.
 */
using UnityEngine;
using EducationUI;

public class LocusSkill : SkillInterval
{
    /// <summary>
    /// This is null whenever the food is not circling, which is why update, onClick and
    /// deleteCircleNode all check it.
    /// </summary>
    private FoodCircleNode _circleNode;

    public LocusSkill()
    {

    }

    public override void update(float dt)
    {
        base.update(dt);
        if (_circleNode == null)
        {
            return;
        }

        Table table = (Table)unitMgr.table;
        Food food = (Food)unit;

        Vector2 position = _circleNode.xy;
        int direction = _circleNode.direction;

        // This is the distance for the tick: speed 50 at multipleSpeed 2 over dt 0.1 moves 10
        // along the path. getNextCirclePosition writes the new position and direction back through
        // ref.
        float movedLength = _circleNode.speed * mainData.multipleSpeed * dt;
        table.getNextCirclePosition(ref position, ref direction, movedLength);

        _circleNode.xy = position;
        _circleNode.rotation = TableCircle.getDirectRotation(direction);
        _circleNode.direction = direction;

        // The Food/Plate flip acts as a latch, so the payout and the start animation each happen
        // once per pass and not on every tick spent inside an area.
        if (_circleNode.nodeStatus == FoodCircleNodeStatus.Food && _circleNode.direction == 2)
        {
            if (table.checkRewardArea(position, _circleNode.direction))
            {
                _circleNode.nodeStatus = FoodCircleNodeStatus.Plate;
                _circleNode.isTop = false;
                // The payout is added as gold and shown in the end animation with the food node's
                // url.
                double production = mainData.getFoodCirleOutput(food.foodData);
                mainData.addGold(production, false);
                table.runEndAnimation(production, _circleNode.foodNode.url);

                GuideDataHandler.PostNotification("FoodGetCirleOutputNotification", null, null);
                GameSoundManager.playSFX(CommonDefine.FoodOutputSFX, 1.0f);
            }
        }
        else if (_circleNode.nodeStatus == FoodCircleNodeStatus.Plate && _circleNode.direction == 0)
        {
            if (table.checkStartArea(position, _circleNode.direction))
            {
                _circleNode.nodeStatus = FoodCircleNodeStatus.Food;
                _circleNode.isTop = true;
                table.runBeginAnimation();
            }
        }

        // The speed-up display is refreshed on every tick from the current multiplier.
        _circleNode.speedup = mainData.multipleSpeed > 1;
    }

    public override void stop()
    {
        deleteCircleNode();
        base.stop();
    }

    public override bool isDone()
    {
        // Circling never finishes by itself; only stop or stopCircle removes the node.
        return false; 
    }

    public override void startCircle()
    {
        base.startCircle();
        createCircleNode();
    }

    public override void stopCircle()
    {
        deleteCircleNode();
        base.stopCircle();
    }

    public override void onClick()
    {
        if (unit != null && _circleNode != null)
        {
            Food food = (Food)unit;
            if (food.foodStatus == 3)
            {
                // A temporary pooled food node starts at the circle node's position, converted
                // into the food's parent space, and tweens onto the food over 1/6. The circle node
                // is deleted at once, but the status change to 2, the notification and the pot
                // reset wait for the tween to complete.
                Vector2 node1Position = _circleNode.parent.TransformPoint(_circleNode.xy, food.node.parent);
                FoodNode foodNode = mainNode.popFoodNode(mainData.getFoodUIData(food.foodData.id));
                food.node.parent.AddChild(foodNode);
                foodNode.xy = node1Position;
                foodNode.TweenMove(food.node.xy, 1.0f / 6).OnComplete(delegate ()
                {
                    foodNode.parent.RemoveChild(foodNode);
                    mainNode.pushFoodNode(foodNode);
                    foodNode = null;
                    food.foodStatus = 2;

                    GuideDataHandler.PostNotification("FoodStartStayNotification", null, null);
                    TableNode ndoe = (TableNode)unitMgr.table.node;
                    ndoe.startNode.kitchenTableNode.potReset();
                });

                deleteCircleNode();
            }
        }
        base.onClick();
    }

    private void createCircleNode()
    {
        // A second startCircle keeps the existing node rather than taking another.
        if (_circleNode != null)
        {
            return;
        }

        Table table = (Table)unitMgr.table;
        Food food = (Food)unit;

        _circleNode = mainNode.popFoodCircleNode(mainData.getFoodUIData(food.foodData.id));
        table.node.AddChild(_circleNode);
        _circleNode.xy = table.getStartCirclePosition();
        _circleNode.direction = 0;
        _circleNode.rotation = TableCircle.getDirectRotation(_circleNode.direction);
        // Speed is loop length divided by circle time; for example, a 600-long loop with a time of
        // 12 gives 50 per unit of dt.
        _circleNode.speed = table.getCircleLength() / mainData.getFoodCircleTime(food.foodData);
    }

    private void deleteCircleNode()
    {
        if (_circleNode == null)
        {
            return;
        }

        _circleNode.parent.RemoveChild(_circleNode);
        mainNode.pushFoodCircleNode(_circleNode);
        _circleNode = null;
    }
}
