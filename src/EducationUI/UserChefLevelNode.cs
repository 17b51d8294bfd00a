/*
 * Button wrapper whose ConstructFromXML binds an image at child 0 and a text field at child 1,
 * after the base button setup.
 */
namespace EducationUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class UserChefLevelNode: GButton
	{
		public GImage levelIcon;
		public GTextField levelLabel;
		public const string URL = "ui://i5c3g3lsflbxtadiwp";
	
		public static UserChefLevelNode CreateInstance()
		{
			return (UserChefLevelNode)UIPackage.CreateObject("EducationUI", "UserChefLevelNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			levelIcon = (GImage)GetChildAt(0);
			levelLabel = (GTextField)GetChildAt(1);
		}
	}
}
