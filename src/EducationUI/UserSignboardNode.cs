/*
 * Button wrapper that binds two controllers and ten children at indices 0 to 9. The children cover
 * text fields, loaders, a progress bar, a group and a plain component.
 */
namespace EducationUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class UserSignboardNode: GButton
	{
		public Controller eventType;
		public Controller aniStatus;
		public GImage bg1;
		public GLoader bg2;
		public GTextField userLabel;
		public GTextField totalGoldLabel;
		public GTextField outputGoldLabel;
		public GProgressBar expBar;
		public GLoader eventGoldIcon;
		public GTextField eventGoldLabel;
		public GGroup eventGroup;
		public GComponent timeNode;
		public const string URL = "ui://i5c3g3lsflbxtadiwr";
	
		public static UserSignboardNode CreateInstance()
		{
			return (UserSignboardNode)UIPackage.CreateObject("EducationUI", "UserSignboardNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			// Controllers come from their own list, so eventType and aniStatus are controllers 0
			// and 1 whatever the child order.
			eventType = GetControllerAt(0);
			aniStatus = GetControllerAt(1);
			bg1 = (GImage)GetChildAt(0);
			bg2 = (GLoader)GetChildAt(1);
			userLabel = (GTextField)GetChildAt(2);
			totalGoldLabel = (GTextField)GetChildAt(3);
			outputGoldLabel = (GTextField)GetChildAt(4);
			expBar = (GProgressBar)GetChildAt(5);
			eventGoldIcon = (GLoader)GetChildAt(6);
			eventGoldLabel = (GTextField)GetChildAt(7);
			// A GGroup is a child in the FairyGUI display list, so it takes an index like any
			// other element.
			eventGroup = (GGroup)GetChildAt(8);
			timeNode = (GComponent)GetChildAt(9);
		}
	}
}
