/*
 * Component wrapper that binds one controller and four children in layout order: a button, a
 * loader and two text fields.
 */
namespace EducationUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class RightCellNode: GComponent
	{
		public Controller status;
		public GButton gourmetNode;
		public GLoader iconNode;
		public GTextField titleLabel;
		public GTextField titleLabel1;
		public const string URL = "ui://i5c3g3lsq4w6tadiwx";
	
		public static RightCellNode CreateInstance()
		{
			return (RightCellNode)UIPackage.CreateObject("EducationUI", "RightCellNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			status = GetControllerAt(0);
			// Each index must match the package layout; a child of another type makes the explicit
			// cast throw InvalidCastException.
			gourmetNode = (GButton)GetChildAt(0);
			iconNode = (GLoader)GetChildAt(1);
			titleLabel = (GTextField)GetChildAt(2);
			titleLabel1 = (GTextField)GetChildAt(3);
		}
	}
}
