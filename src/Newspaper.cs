/*
 * Shows a newspaper marker on a plate using the same GourmetNode layout with the "ui7" then "ui8"
 * animation. It fills the config's "plate" and, when touched, opens a NewspaperWindow and flags
 * itself for deletion. deleteNode then empties the plate and disposes the node.
 */
using FairyGUI;
using Spine.Unity;
using Spine;

public class Newspaper : PlateFillUnit
{
  private NewspaperData _newspaperData; 

  public override PlateFillType fillType {get {return PlateFillType.Newspaper;}}

  protected override void prepareCreate()
  {
    base.prepareCreate();
    // The "config" entry must be NewspaperData; the cast throws otherwise.
    _newspaperData =(NewspaperData) _config["config"];
  }

  protected override void createNode()
  {
    base.createNode();
    Table tempTable = (Table)this.unitMgr.table;
    node = EducationUI.GourmetNode.CreateInstance();
    tempTable.boardNode.AddChild(node);
    EducationUI.GourmetNode tempGourmetNode = (EducationUI.GourmetNode)this.node;
    SkeletonAnimation tempAnim =  SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_401", 2f , tempGourmetNode.backGraph, false);
    string[] tempName = {"ui7","ui8"};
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
    // The node is not pooled, so it is disposed on removal.
    this.node.removeFromParent(true);
    base.deleteNode();
  }


  private void onTouchBegin()
  {
     NewspaperWindow luckyInviteWindow = new NewspaperWindow(_newspaperData);
      SingletonData<PopupManager>.Instance.ShowWindow(luckyInviteWindow);
      // Only flags removal; deleteNode clears the plate.
      deleteLater = true;
  }
  
}
