/*
 * Component wrapper that binds one controller and three children, skipping child indices 1 and 2.
 */
namespace EducationUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class UserLevelNode: GComponent
	{
		public Controller eventType;
		public UserSignboardNode userBoardNode;
		public UserChefLevelNode levelNode;
		public GButton eventBtn;
		public const string URL = "ui://i5c3g3lsfsg3tadiv5";
	
		public static UserLevelNode CreateInstance()
		{
			return (UserLevelNode)UIPackage.CreateObject("EducationUI", "UserLevelNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			eventType = GetControllerAt(0);
			// The casts to UserSignboardNode and UserChefLevelNode require those classes to be
			// registered as extensions for their package items.
			userBoardNode = (UserSignboardNode)GetChildAt(0);
			levelNode = (UserChefLevelNode)GetChildAt(3);
			eventBtn = (GButton)GetChildAt(4);
		}
	}
}
