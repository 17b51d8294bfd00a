/*
 * Binds the "tableNode" child of mainNode and answers geometry questions for the board. It
 * hit-tests the circle area and trash button after converting points into their spaces. It also
 * describes a rectangular loop with corners ltNode and rbNode, giving its start point, perimeter
 * and how far a position moves along it. startCheck, run from createExtraParts, caches the loop's
 * middle y for the start and reward checks.
 */
using System;
using Spine.Unity;
using FairyGUI;
using UnityEngine;
using DG.Tweening;
using Spine;

public class Table : Unit
{
  /// <summary>
  /// Midpoint of the loop's top and bottom y. It is 0 until createExtraParts calls startCheck.
  /// </summary>
  private float _midy;

  protected override void prepareCreate()
  {
    base.prepareCreate();
  }
  protected override void createNode()
  {
    base.createNode();
    node = (GComponent)mainNode.GetChild("tableNode");
    EducationUI.TableNode tableNode = (EducationUI.TableNode)this.node;

    tableNode.startNode.prepareAnimation();
    tableNode.endNode.prepareAnimation();
  }
  protected override void createExtraParts()
  {
    base.createExtraParts();
    startCheck();
  }
  protected override void deleteExtraParts()
  {
    base.deleteExtraParts();
  }

  protected override void deleteNode()
  {
    base.deleteNode();
  }

  public void runBeginAnimation(){

    EducationUI.TableNode tableNode = (EducationUI.TableNode)this.node;
    tableNode.startNode.runBeginAnimation();

  }
  public void runEndAnimation(double count , string url){

    EducationUI.TableNode tableNode = (EducationUI.TableNode)this.node;
    tableNode.endNode.runEndAnimation(count,url);

  }

  private void startCheck()
  {
    EducationUI.TableNode tableNode = (EducationUI.TableNode)this.node;
    float ly = tableNode.ltNode.y;
    float ry = tableNode.rbNode.y;
    _midy = (ry + ly) * 0.5f;
  }

  public bool checkStartCricleArea(UnityEngine.Vector2 pos, GComponent parentNode )
  {
    EducationUI.TableNode tableNode = (EducationUI.TableNode)this.node;
    // pos is converted from parentNode space into the table node's space before the area test.
    return tableNode.checkCircleGraph.getArea().Contains(
      parentNode.TransformPoint(pos, node));

  }
  /// <summary>
  /// Direction 2 runs down the right edge. Example: ly 100 and ry 500 give midy 300, so pos.y 350
  /// with dir 2 is true.
  /// </summary>
  public bool checkRewardArea(UnityEngine.Vector2 pos, int dir)
  {
    if(dir != 2)
    {
      return false;
    }
    return pos.y > _midy;
  }
  /// <summary>
  /// Direction 0 runs up the left edge; it is true only above the middle.
  /// </summary>
  public bool checkStartArea(UnityEngine.Vector2 pos, int dir)
  {
    if(dir != 0)
    {
      return false;
    }
    return pos.y < _midy;
  }
  public bool checkTrashArea(UnityEngine.Vector2 pos, GComponent parentNode)
  {
    GButton trashBtn = this.mainNode.trashBtn;
    // The point is converted into the trash button's parent space, which is the space of getArea.
    return trashBtn.getArea().Contains(
      parentNode.TransformPoint(pos, trashBtn.parent));
  }

  public GComponent boardNode{
    get{
      EducationUI.TableNode tableNode = (EducationUI.TableNode)this.node;
      return tableNode.cuttingBoardNode;
    }
  }

  public Vector2 getStartCirclePosition()
  {
    EducationUI.TableNode tableNode = (EducationUI.TableNode)this.node;
    float lx = tableNode.ltNode.x;
    float ly = tableNode.ltNode.y;
    float rx = tableNode.rbNode.x;
    float ry = tableNode.rbNode.y;
    // The start is on the left edge near mid height, shifted by
    // FloatConvert.toCCRandomMINUS11(0.1f) of the height. With ly 100, ry 500 and a 0 shift, y is
    // 300.
    return new Vector2(lx, 
        ly + (ry - ly) * (0.5f + FloatConvert.toCCRandomMINUS11(0.1f))
      ); 
  }

  public float getCircleLength()
  {
    EducationUI.TableNode tableNode = (EducationUI.TableNode)this.node;
    float lx = tableNode.ltNode.x;
    float ly = tableNode.ltNode.y;
    float rx = tableNode.rbNode.x;
    float ry = tableNode.rbNode.y;
    // The loop's perimeter. Example: lx 0, rx 400, ly 100 and ry 500 give 2*(400+400) = 1600.
    return 2 * (rx - lx + ry - ly);
  }

  /// <summary>
  /// Moves position movedLength along the loop (see TableCircle), turning at each corner; a step
  /// never goes round more than the four edges.
  /// </summary>
  public void getNextCirclePosition(ref Vector2 position, ref int direction, float movedLength)
  {
    EducationUI.TableNode tableNode = (EducationUI.TableNode)this.node;
    float lx = tableNode.ltNode.x;
    float ly = tableNode.ltNode.y;
    float rx = tableNode.rbNode.x;
    float ry = tableNode.rbNode.y;
    // Direction picks the next corner: 0 top-left, 1 top-right, 2 bottom-right, 3 bottom-left. The
    // path goes up the left edge, along the top, down the right side and back along the bottom.
    // Any length left after four turns is dropped.
    for(int turns = 0; movedLength > 0 && turns < 4; turns++)
    {
      Vector2 corner = direction == 0 ? new Vector2(lx, ly) : direction == 1 ? new Vector2(rx, ly)
        : direction == 2 ? new Vector2(rx, ry) : new Vector2(lx, ry);
      Vector2 rest = corner - position;
      float restLength = rest.magnitude;
      // When position already sits on the corner, restLength is 0 and this branch is skipped, so
      // no division by zero occurs.
      if(movedLength < restLength)
      {
        position += rest * (movedLength / restLength);
        return;
      }
      // Example: position (0,300), direction 0 and movedLength 250 reach corner (0,100) with 50
      // left. Direction becomes 1, and the next pass ends at (50,100).
      movedLength -= restLength;
      position = corner;
      direction = (direction + 1) % 4;
    }
  }
}
