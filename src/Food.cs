/*
 * Represents one food item on the board. prepareCreate reads the FoodData and byData flag that
 * createNode needs. createNode takes a FoodNode from mainNode's pool and puts the food on a plate,
 * either one matched by saved instance id or one passed in the config. foodStatus switches the
 * food between staying on its plate (2) and circling (3). A drag from status 2 shows a
 * half-transparent ghost at the start spot. On drop, handlerDrag picks one outcome: circle, trash,
 * move, compound (two equal ids merge into id+1), exchange or roll back. Both pooled nodes go back
 * to the pool in deleteNode.
 */
using FairyGUI;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class Food : PlateFillUnit
{
  /// <summary>
  /// Plate.setFill reads this value to know it holds a Food, and then records foodData.instanceId
  /// in the plate data.
  /// </summary>
  public override PlateFillType fillType {get {return PlateFillType.Food;}}

  /// <summary>
  /// 食物数据
  /// </summary>
  public FoodData foodData { get; private set; }
  /// <summary>
  /// Ghost copy shown at the start position while dragging. It is null whenever no drag is in
  /// progress.
  /// </summary>
  private EducationUI.FoodNode _dragNode = null;
  private bool _showTips = false;

  /// <summary>
  /// Write-only. It does nothing when the value is unchanged and otherwise toggles tipsGraph on
  /// this food's node. onDragStart sets it on matching foods and onDragEnd clears it.
  /// </summary>
  public bool showTips
  {
    set
    {
      if(_showTips == value)
      {
        return;
      }
      _showTips = value;
      EducationUI.FoodNode tempFoodNode = (EducationUI.FoodNode)this.node;
      tempFoodNode.tipsGraph.visible = _showTips;
    }
  }

  /// <summary>
  /// True when the food is restored from saved data. It selects plate matching by instance id in
  /// createNode and forces CommonActivateSkill in createExtraParts.
  /// </summary>
  public bool byData{get;private set;}

  protected override void prepareCreate()
  {
    base.prepareCreate();
    this.foodData = (FoodData)this._config["data"];
    byData = DictionaryConvert.boolValue(this._config, "byData", false);
  }

  protected override void createNode()
  {
    base.createNode();
    Table tempTable = (Table)this.unitMgr.table;
    // The pooled node is keyed by the food id's UI data. deleteNode pushes it back to the pool.
    this.node = this.mainNode.popFoodNode(mainData.getFoodUIData(this.foodData.id));
    tempTable.boardNode.AddChild(this.node);

    var tempFoodNode = (EducationUI.FoodNode)this.node;
    tempFoodNode.levelNode.visible = true;
    tempFoodNode.iningFoodNode.visible = false;
    this.node.alpha = 1;
    // Restored food takes the first unlocked, empty plate whose saved foodInstanceId equals this
    // food's instanceId. If none matches, the food stays unplaced and plate returns null.
    if(byData)
    {
      foreach(Plate i in unitMgr.plates)
      {
        if(i.plateStatus != PlateStatus.Unlock)
        {
          continue; 
        }
        if(i.fillType != PlateFillType.None)
        {
          continue; 
        }
        if(i.plateData.foodInstanceId == foodData.instanceId)
        {
          i.setFood(this);
          break;
        }
      }
    
    }
    else
    {
      // A newly created food goes to the plate passed as "plate" in the config, if there is one.
      object obj = null;
      if(this._config.TryGetValue("plate", out obj))
      {
        ((Plate)obj).setFood(this);
      }
    }
    
  }
  
  protected override void createExtraParts()
  {
    base.createExtraParts();
    registerTouch();

    // CompoundActivateSkill plays only for a freshly merged food; foods restored from data always
    // use the common clip.
    this.triggerSkillInterval("LocusSkill", "Locus", false, null, true);
    string skillClipName = (!byData && this.foodData.source == FoodSource.Compound) ?
      "CompoundActivateSkill" : "CommonActivateSkill";
    this.triggerSkillInterval(skillClipName, "Activate", false, null, true);
  }

  protected override void deleteExtraParts()
  {
    removeRegisterTouch();
    foodData = null;
    base.deleteExtraParts();
  }

  protected override void deleteNode()
  {
    // The ghost is returned first so both pooled nodes go back before this.node is cleared.
    deleteDragNode();
    this.node.parent.RemoveChild(this.node);
    this.mainNode.pushFoodNode((EducationUI.FoodNode)this.node);
    this.node = null;

    base.deleteNode();
  }


  public override void update(float dt)
  {
    base.update(dt);
  }

  /// <summary>
  /// 所在的盘子
  /// </summary>
  public Plate plate
  {
    get
    {
      // Linear search for the plate whose food is this one. It returns null after
      // Plate.setFood(null) or before any plate took this food.
      foreach(Plate plate in this.unitMgr.plates)
      {
        if(plate.food == this)
        {
          return plate;
        }
      }
      return null;
    }
  }

  /// <summary>
  /// Starts at 0. handlerDrag and onDragStart skip foods in status 1 as merge, drop and tip
  /// targets; only 2 and 3 trigger actions in the setter.
  /// </summary>
  private int _foodStatus = 0;
  public int foodStatus
  {
    get
    {
      return _foodStatus;
    }
    set
    {
      // The value is mirrored into foodData.status so saved data follows it. Values other than 2
      // and 3 are stored with no visual change.
      var prevStatus = _foodStatus;
      _foodStatus = value;
      foodData.status = _foodStatus;
      if(_foodStatus == 3)
      {
        runCircleAction(prevStatus);
      }else if(_foodStatus == 2)
      {
        runStayAction(prevStatus);
      }
    }
  }
  void runCircleAction(int prevStatus)
  {
    // Entry work runs only on a real change into 3, so setting 3 twice does not restart the
    // circle. Dropping the ghost and repositioning always run.
    if(prevStatus != 3)
    {
      this.node.draggable = false;
      this.node.alpha = 0.5f;
      mainNode.updateOutputUI();
      skillManager.startCircle();
    }
    deleteDragNode();
    updatePosition();
  }
  void runStayAction(int prevStatus)
  {
    // Mirrors runCircleAction: it makes the food draggable, fully opaque and stops circling only
    // when entering status 2.
    if(prevStatus != 2)
    {
      this.node.draggable = true;
      this.node.alpha = 1;
      skillManager.stopCircle();
      mainNode.updateOutputUI();
    }
    deleteDragNode();
    updatePosition();
  }

  public void updatePosition()
  {
    Plate tempPlate = this.plate;
    // Snaps to the plate when placed, then moves skills even if there is no plate.
    if(tempPlate != null)
    {
      this.node.xy = tempPlate.node.xy;
    }

    this.skillManager.updatePosition();
  }

  /// <summary>
  /// Static, so it applies to every food. When true, handlerDrag skips the circle-area test and a
  /// drop there is handled as trash or plate logic.
  /// </summary>
  public static bool IgnoreCircleCheck = false;

  private void registerTouch()
  {
    // removeRegisterTouch removes the same seven handlers; deleteExtraParts calls it before
    // foodData is cleared.
    this.node.onDragStart.Add(this.onDragStart);
    this.node.onDragMove.Add(this.onDragMove);
    this.node.onDragEnd.Add(this.onDragEnd);

    this.node.onTouchBegin.Add(this.onTouchBegin);
    this.node.onTouchMove.Add(this.onTouchMove);
    this.node.onTouchEnd.Add(this.onTouchEnd);

    this.node.onClick.Add(this.onClick);
  }
  private void removeRegisterTouch()
  {
    this.node.onDragStart.Remove(this.onDragStart);
    this.node.onDragMove.Remove(this.onDragMove);
    this.node.onDragEnd.Remove(this.onDragEnd);

    this.node.onTouchBegin.Remove(this.onTouchBegin);
    this.node.onTouchMove.Remove(this.onTouchMove);
    this.node.onTouchEnd.Remove(this.onTouchEnd);

    this.node.onClick.Remove(this.onClick);
  }

  private void onDragStart(EventContext eventContext)
  {
    
    // Only a food resting on a plate (status 2) can start a drag.
    if(this._foodStatus != 2)
    {
      return;
    }
    // Highlights other foods with the same id that are not in status 1, which are the possible
    // merge partners.
    foreach(Food i in this.unitMgr.foods)
    {
      if(i == this)
      {
        continue;
      }
      if(i.foodStatus == 1)
      {
        continue;
      }
      if(i.foodData.id == this.foodData.id)
      {
        i.showTips = true;
      }
    }

    createDragNode();
    // Raises the dragged node to layer "21" so it draws above the board. onDragEnd restores the
    // normal sorting layer.
    Common.ChangeGraphicsLayer(this.node.displayObject, "21");
    mainNode.startTrashAnimation();
    EducationUI.TableNode endTableNode = (EducationUI.TableNode) this.unitMgr.table.node;
    endTableNode.startNode.kitchenTableNode.potCookPrepare();
    GuideDataHandler.PostNotification("FoodStartDragNotification", null);

  }

  private void onDragMove(EventContext eventContext)
  {
    if(this._foodStatus != 2)
    {
      return;
    }
  }
  
  private void onDragEnd(EventContext eventContext)
  {
    if(this._foodStatus != 2)
    {
      // A drag that ends outside status 2 only snaps the node back to its plate.
      updatePosition();
      return;
    }

    foreach(Food i in this.unitMgr.foods)
    {
      if(i == this)
      {
        continue;
      }
      if(i.foodData.id == this.foodData.id)
      {
        i.showTips = false;
      }
    }

    // handlerDrag changes plates and status. The layer and trash animation are restored afterwards
    // whatever the result.
    FoodTouchOverStatus status = this.handlerDrag(); 
    Common.ChangeGraphicsLayer(this.node.displayObject, FairyGUI.NGraphics.sortingLayer);   
    mainNode.stopTrashAnimation();
    EducationUI.TableNode endTableNode = (EducationUI.TableNode) this.unitMgr.table.node;
  
    // Both branches of the circle area return Circle, so the pot cooks even when the waiter check
    // fails.
    if(status == FoodTouchOverStatus.Circle)
    {
      endTableNode.startNode.kitchenTableNode.potCook();
      endTableNode.startNode.runEffectAnimation();
    }
    else
    {
      endTableNode.startNode.kitchenTableNode.potCookOver();
    }
    // Saved after every status-2 drop, including roll back.
    mainData.saveFood();
    GuideDataHandler.PostNotification("FoodStopDragNotification", null);


  } 



  private void onTouchBegin(EventContext eventContext)
  {
  }

  private void onTouchMove(EventContext eventContext)
  {
  }
  private void onTouchEnd(EventContext eventContext)
  {
  }
  private void onClick(EventContext eventContext)
  {
   skillManager.onClick();
  }

  private void createDragNode()
  {
    // Guards against creating a second ghost if a drag starts twice.
    if(_dragNode != null)
    {
      return;
    }
    _dragNode = this.mainNode.popFoodNode(mainData.getFoodUIData(this.foodData.id));
    this.node.parent.AddChild(_dragNode);
    _dragNode.xy = this.node.xy;
    // The ghost is half transparent so it reads as the original spot.
    _dragNode.alpha = 0.5f;
  }

  private void deleteDragNode()
  {
    if(_dragNode == null)
    {
      return;
    }
    // Opacity is reset before the node goes back to the pool.
    _dragNode.alpha = 1;
    _dragNode.parent.RemoveChild(_dragNode);
    mainNode.pushFoodNode(_dragNode);
    this._dragNode = null;
  }

  private FoodTouchOverStatus handlerDrag()
  {
    //如果在循环区域，那么加入到循环里面
    Table tempTable = (Table)this.unitMgr.table;
    // Tests run in order: circle area, then trash, then plates. Positions are converted from the
    // node's parent space inside Table.
    if(!IgnoreCircleCheck && tempTable.checkStartCricleArea(this.node.xy, this.node.parent))
    {
      // If the circle count check fails, the food stays at status 2, which snaps it back, and an
      // error notice shows.
      if(mainData.checkFoodCircleCount())
      {
        foodStatus = 3;
        GuideDataHandler.PostNotification("FoodStartCircleNotification", null);
      }
      else
      {
        foodStatus = 2;
        EducationUI.EducationNode.Instance.showNoticeInformationNodeByErrorCode(ServerErrorCode.LACK_OF_WAITER);
      }
      return FoodTouchOverStatus.Circle;
    }

    // Captured before any plate changes, since plate looks up the current plate by its food.
    Plate srcPlate = this.plate;
    if(tempTable.checkTrashArea(this.node.xy, this.node.parent))
    {
      // Trash: the food is removed from the unit manager and its plate is emptied.
      this.unitMgr.removeFood(this);
      srcPlate.setFood(null);
      return FoodTouchOverStatus.Trash;
    }

    Plate selectPlate = null;
    // The target is the first plate, other than the source, that is not locked, is empty or holds
    // a food not in status 1, and contains the dragged position.
    foreach(Plate plate in this.unitMgr.plates)
    {
      if(plate == srcPlate)
      {
        continue;
      }
      if(plate.plateStatus == PlateStatus.Lock)
      {
        continue;
      }
      if(plate.fillType != PlateFillType.None && plate.fillType != PlateFillType.Food)
      {
        continue;
      }
      if(plate.fillType == PlateFillType.Food && plate.food.foodStatus == 1)
      {
        continue;
      }
      if(plate.checkContainsFood(this.node.xy))
      {
        selectPlate = plate;
        break;
      }
    }
    // No target: status 2 runs runStayAction, which snaps the node back.
    if(selectPlate == null)
    {
      foodStatus = 2;
      return FoodTouchOverStatus.RollBack;
    }
    if(selectPlate.food == null)
    {
      // During a guide the plates are not swapped, so status 2 returns the food to its source
      // plate.
      if(!DataHandler<GuideDataHandler>.Instance.IsGuiding)
      {
        srcPlate.setFood(null);
        selectPlate.setFood(this);
      }
      foodStatus = 2;
      return FoodTouchOverStatus.Move;
    }
    // Merge: two id-4 foods with maxId 10 are both removed and an id-5 Compound food is created on
    // the target plate. At maxId the merge is skipped and the code falls through to exchange.
    if(selectPlate.food.foodData.id == this.foodData.id && this.foodData.id < mainData.maxId)
    {
      int tempNextId = this.foodData.id + 1; 
      this.unitMgr.removeFood(this);
      srcPlate.setFood(null);
      this.unitMgr.removeFood(selectPlate.food);
      selectPlate.setFood(null);
      this.unitMgr.createFoodById(tempNextId, FoodSource.Compound, 
        selectPlate);
      this.mainNode.updateBuyButtonUI();
			GameSDK.ChannelManager.Instance.TrackingCompoundFood(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId,tempNextId);
      return FoodTouchOverStatus.Compound;
    }
    // Exchange only with a resting food. Both foods swap plates and both are set to 2 so each
    // snaps to its new plate.
    if(selectPlate.food.foodStatus == 2)
    {
      srcPlate.setFood(selectPlate.food);
      selectPlate.setFood(this);
      srcPlate.food.foodStatus = 2;
      foodStatus = 2;
      return FoodTouchOverStatus.Exchange;
    }
    
    // The target food is circling or in another status, so the drop rolls back.
    foodStatus = 2;
    return FoodTouchOverStatus.RollBack;
  }

}
