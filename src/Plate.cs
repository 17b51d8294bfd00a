/*
 * A fixed slot on the board, bound to the existing child "plateNode"+id. It holds at most one
 * PlateFillUnit. setFill keeps fillUnit, fillType, food and plateData.foodInstanceId consistent
 * with each other. updateStatusByData applies the lock state from PlateData and empties the plate
 * when it goes from unlocked to locked.
 */
using System;
using UnityEngine;
using FairyGUI;

public class Plate : Unit
{
  /// <summary>
  /// Starts at 0 (PlateStatus.None), so the first updateStatusByData applies any nonzero data
  /// status.
  /// </summary>
  public int plateStatus;

  /// <summary>
  /// 盘子数据
  /// </summary>
  public PlateData plateData { get; private set; }

  public PlateFillUnit fillUnit{get;private set;}

  public PlateFillType fillType{get;private set;}

  public Food food { get; private set; }


  protected override void prepareCreate()
  {
    base.prepareCreate();
    this.plateData = (PlateData)this._config["data"];
  }

  protected override void createNode()
  {
    base.createNode();

    Table tempTable = (Table)this.unitMgr.table;
    this.node = (GComponent)tempTable.boardNode.GetChild("plateNode"+this.plateData.id);
  }

  protected override void createExtraParts()
  {
    base.createExtraParts();
    updateStatusByData();
  }

  protected override void deleteExtraParts()
  {
    food = null;
    fillUnit = null;
    plateData = null;
    base.deleteExtraParts();
  }

  public void setFood(Food u)
  {
    setFill(u);
  }

  public void setFill(PlateFillUnit u)
  {
    // Setting the same unit again, including null twice, does nothing.
    if(fillUnit == u)
    {
      return;
    }
    this.fillUnit = u;
    if(fillUnit == null)
    {
      // fillType still holds the old fill type here, which is why it is updated only after this
      // check.
      if(fillType == PlateFillType.Food)
      {
        plateData.foodInstanceId = 0;
        food = null;
      }

      fillType = PlateFillType.None;
    }
    else
    {
      fillType = fillUnit.fillType;
      // The new fill is snapped onto the plate position.
      fillUnit.node.xy = node.xy;
      if(fillType == PlateFillType.Food)
      {
        this.food = (Food)this.fillUnit;
        plateData.foodInstanceId = this.food.foodData.instanceId;
      }
    }
  }

  public void updateFillUnitPosition()
  {
    if(fillType == PlateFillType.None)
    {
      return;
    }
    if(fillType == PlateFillType.Food)
    {
      // Food moves its skills too, so it positions itself.
      this.food.updatePosition();
    }
    else
    {
      fillUnit.node.xy = node.xy;
    }
  }

  public bool checkContainsFood(UnityEngine.Vector2 pos)
  {
    // pos must be in the same space as this node's area; Food passes its own xy, which is a
    // sibling on the board.
    return this.node.getArea().Contains(pos);
  }

  public void updateStatusByData()
  {
    int prevStatus = plateStatus;
    int curStatus = plateData.status;
    if(prevStatus == curStatus)
    {
      return;
    }
    // Only the unlocked-to-locked change empties the plate. Gourmet and newspaper fills are also
    // flagged for deletion.
    if(prevStatus == PlateStatus.Unlock && curStatus == PlateStatus.Lock)
    {
      if(fillType == PlateFillType.Food)
      {
        setFood(null);
      }
      else if(fillType == PlateFillType.Gourmet || fillType == PlateFillType.Newspaper)
      {
        fillUnit.deleteLater = true;
        setFill(null);
      }
    }
    this.plateStatus = curStatus;
  }
}

/// <summary>
/// Plain int constants compared with Plate.plateStatus and PlateData.status.
/// </summary>
public static class PlateStatus
{
  public static int None = 0;
  public static int Lock = 1;
  public static int Unlock = 2;
}
