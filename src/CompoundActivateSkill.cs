/*
 * Plays a merge effect for a compounded food. On Prepare the food is hidden and a merge skeleton
 * starts. Two pooled nodes showing the food id one below this food's follow its "food1" and
 * "food2" bones on every tick. A "merge" event from the animation enters PrepareOver, which
 * returns both nodes to the pool and chains straight into Stay. Stay swaps in a second effect,
 * finishes the food through the base class, and may fly energy icons to the expBar. Stay ends when
 * _stayDelay has elapsed.
 */
using FairyGUI;
using UnityEngine;
using Spine.Unity;
using Spine;
using EducationUI;


public class CompoundActivateSkill : ActivateSkill
{
    /// <summary>
    /// The skeleton, bones and nodes are set in runPrepareAction. Bones and nodes are cleared on
    /// PrepareOver and the skeleton on Stay, so updatePrepare only works while Prepare is current.
    /// </summary>
    private SkeletonAnimation _prepareSa;
    private Bone _food1Bone;
    private Bone _food2Bone;

    private FoodNode _food1Node;
    private FoodNode _food2Node;

    public CompoundActivateSkill()
    {

    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        Food food = (Food)this.unit;
        // Unlike the common skill, every food starts in Prepare whatever its stored status or
        // source.
        food.foodStatus = food.foodData.status;
        status = ActivateSkillStatus.Prepare;
    }

    public override void stop()
    {
        base.stop();
    }

    protected override void runPrepareAction()
    {
        base.runPrepareAction();

        Food food = (Food)unit;
        unit.node.alpha = 0;
        _prepareSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_408", 2f, null, false);
        unit.node.parent.AddChild(_prepareSa.graph);
        _prepareSa.graph.xy = unit.node.xy;
        // The returned length is kept in _delay, but Prepare ends on the animation event rather
        // than on time.
        _delay = _prepareSa.setAnimation("ui1");
        // Prepare ends when the skeleton raises an event whose string form is "merge".
        _prepareSa.state.Event += delegate (TrackEntry trackEntry, Spine.Event e)
        {

            if (e.ToString() == "merge")
            {
                status = ActivateSkillStatus.PrepareOver;
            }
        };

        _food1Bone = _prepareSa.getBoneByName("food1");
        // Each node is taken from the pool and placed at its bone's world position, converted from
        // skeleton space into the node's parent space.
        _food1Node = mainNode.popFoodNode(mainData.getFoodUIData(food.foodData.id - 1));
        unit.node.parent.AddChild(_food1Node);
        Vector2 position = new Vector2(_food1Bone.WorldX, _food1Bone.WorldY);
        _food1Node.xy = _prepareSa.graph.TransformPoint(position, _food1Node.parent);

        _food2Bone = _prepareSa.getBoneByName("food2");
        _food2Node = mainNode.popFoodNode(mainData.getFoodUIData(food.foodData.id - 1));
        unit.node.parent.AddChild(_food2Node);
        position = new Vector2(_food2Bone.WorldX, _food2Bone.WorldY);
        _food2Node.xy = _prepareSa.graph.TransformPoint(position, _food2Node.parent);

        GameSoundManager.playSFX(CommonDefine.FoodMergeSFX, 1.0f);
    }

    protected override void runPrepareOverAction()
    {
        base.runPrepareOverAction();
        // Detached nodes go back to mainNode's pool, and the bones are dropped since nothing reads
        // them after Prepare.
        _food1Node.parent.RemoveChild(_food1Node);
        mainNode.pushFoodNode(_food1Node);
        _food1Node = null;
        _food2Node.parent.RemoveChild(_food2Node);
        mainNode.pushFoodNode(_food2Node);
        _food2Node = null;

        _food1Bone = null;
        _food2Bone = null;

        // _currentDelay is read before the setter resets it. updatePrepare never adds to it, so it
        // is still 0 from entering Prepare and Stay gets the whole effect length; for example, a
        // _delay of 2.0 gives a _stayDelay of 2.0. The nested assignment then enters Stay at once.
        _stayDelay = _delay - _currentDelay;
        _delay = 0;

        status = ActivateSkillStatus.Stay;
    }

    protected override void runStayAction()
    {
        base.runStayAction();
        // base.runStayAction has already restored alpha and saved the food, so the merge skeleton
        // can be removed.
        if (_prepareSa != null)
        {
            FairyGUIChild.removeFromParent(_prepareSa.graph, true);
            _prepareSa = null;
        }

        SkeletonAnimation se = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_403", 2f, null, false);
        unit.node.parent.AddChild(se.graph);
        se.graph.xy = unit.node.xy;
        // The returned value is not used here, because Stay's length was fixed on PrepareOver.
        se.runRemoveActionByAnimation("ui1", true);
        runEnergyAnimation();
    }

    protected override void updatePrepare(float dt)
    {
        base.updatePrepare(dt);

        // Bone world positions are read again on each tick so the two nodes follow the animation.
        Vector2 position = new Vector2(_food1Bone.WorldX, _food1Bone.WorldY);
        _food1Node.xy = _prepareSa.graph.TransformPoint(position, _food1Node.parent);

        position.Set(_food2Bone.WorldX, _food2Bone.WorldY);
        _food2Node.xy = _prepareSa.graph.TransformPoint(position, _food2Node.parent);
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

    protected override void updateToFinalStatus()
    {
        if (_isFinalStatus)
        {
            return;
        }
        _isFinalStatus = true;
        unit.node.alpha = 1;

        Food food = (Food)unit;
        // Always stores status 2, whatever status the food had before.
        food.foodData.status = 2;

        food.foodStatus = food.foodData.status;

        base.updateToFinalStatus();
    }

    public void runEnergyAnimation()
    {
        // No energy icons are shown during an event or while any popup window is on top.
        if (mainData.currentEventData.isEvent)
        {
            return;
        }

        if (SingletonData<PopupManager>.Instance.GetTopWindow() != null)
        {
            return;
        }

        int count = 5;
        ObjectConfig reward = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("energy", 1);
        GProgressBar progressBar = mainNode.userLevelNode.userBoardNode.expBar;
        // Both ends are in mainNode space. The target is the expBar's xy plus half its size, and
        // the start box is the food node's size centred on its xy.
        Vector2 targetPosition = progressBar.parent.TransformPoint(progressBar.xy + progressBar.size * 0.5f, mainNode);
        Vector2 currentPosition = unit.node.parent.TransformPoint(unit.node.xy, mainNode);
        Vector2 currentSize = unit.node.size;
        float minX = currentPosition.x - currentSize.x * 0.5f;
        float maxX = currentPosition.x + currentSize.x * 0.5f;
        float minY = currentPosition.y - currentSize.y * 0.5f;
        float maxY = currentPosition.y + currentSize.y * 0.5f;

        for (int i = 0; i < count; i++)
        {
            // Each of the five icons starts at minX and minY offset by toCCRandom01 of the box
            // width and height, and all of them fly to the same target using the energy object
            // config.
            Vector2 randomPosition = new Vector2(FloatConvert.toCCRandom01(maxX - minX) + minX,
                FloatConvert.toCCRandom01(maxY - minY) + minY);

            Global.Instance.SetLocusAnimation(randomPosition, targetPosition, reward, true, false, 1f, "locus2");
        }
    }
}
