/// <summary>
/// Base for the units a plate can hold; subclasses override fillType so Plate can tell them apart.
/// </summary>
public class PlateFillUnit : Unit
{
  public virtual PlateFillType fillType{get{return PlateFillType.None;}}
}
