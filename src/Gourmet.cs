/*
 * Shows a gourmet marker on a plate. createNode builds a GourmetNode, plays the "ui5" then "ui6"
 * animation on its back graph and fills the "plate" from the config. Touching it opens a
 * GastronomeWindow and flags the unit for deletion; deleteNode then empties the plate and disposes
 * the node.
 */
using FairyGUI;
using Spine.Unity;
using Spine;

public class Gourmet : PlateFillUnit
{
  private GourmetConfig _gourmetConfig; 

  public override PlateFillType fillType {get {return PlateFillType.Gourmet;}}

  protected override void prepareCreate()
  {
    base.prepareCreate();
    // The "config" entry must be a GourmetConfig; the cast throws otherwise.
    _gourmetConfig =(GourmetConfig) _config["config"];
  }

  protected override void createNode()
  {
    base.createNode();
    Table tempTable = (Table)this.unitMgr.table;
    node = EducationUI.GourmetNode.CreateInstance();
    tempTable.boardNode.AddChild(node);
    EducationUI.GourmetNode tempGourmetNode = (EducationUI.GourmetNode)this.node;
    SkeletonAnimation tempAnim =  SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_401", 2f , tempGourmetNode.backGraph, false);
    string[] tempName = {"ui5","ui6"};
    tempAnim.runSeriesAnimation(tempName);
    object obj = null;
    if(this._config.TryGetValue("plate", out obj))
    {
      ((Plate)obj).setFill(this);
    }
    this.node.onTouchBegin.Add(this.onTouchBegin);
  }

  protected override void deleteNode()
  {
    object obj = null;
    if(this._config.TryGetValue("plate", out obj))
    {
      ((Plate)obj).setFill(null);
    }
    // The node is created here, not pooled, so it is disposed rather than returned.
    this.node.removeFromParent(true);
    base.deleteNode();
  }


  private void onTouchBegin()
  {
     GastronomeWindow luckyInviteWindow = new GastronomeWindow(_gourmetConfig, null, true);
      SingletonData<PopupManager>.Instance.ShowWindow(luckyInviteWindow);
      // Only flags removal; the plate is emptied later in deleteNode.
      deleteLater = true;
  }
  
}
