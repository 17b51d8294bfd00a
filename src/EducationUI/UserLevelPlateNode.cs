/*
 * Component wrapper one level above UserLevelNode. It binds a controller, the nested UserLevelNode
 * at child 0, a graph at child 1 and the first transition.
 */
namespace EducationUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class UserLevelPlateNode: GComponent
	{
		public Controller aniStatus;
		public UserLevelNode userLevelNode;
		public GGraph saNode;
		public Transition showAni;
		public const string URL = "ui://i5c3g3lsoa8btadiwt";
	
		public static UserLevelPlateNode CreateInstance()
		{
			return (UserLevelPlateNode)UIPackage.CreateObject("EducationUI", "UserLevelPlateNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			aniStatus = GetControllerAt(0);
			userLevelNode = (UserLevelNode)GetChildAt(0);
			saNode = (GGraph)GetChildAt(1);
			// Transitions are indexed separately from children and controllers.
			showAni = GetTransitionAt(0);
		}
	}
}
