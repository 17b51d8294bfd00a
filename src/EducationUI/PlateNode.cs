/*
 * Label wrapper that exposes its first controller and the graph at child index 1; child 0 is left
 * unbound.
 */
namespace EducationUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class PlateNode: GLabel
	{
		public Controller lockStatus;
		public GGraph guideNode;
		public const string URL = "ui://i5c3g3lspekttadiuc";
	
		public static PlateNode CreateInstance()
		{
			return (PlateNode)UIPackage.CreateObject("EducationUI", "PlateNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			// Controllers and children are indexed in separate lists, so controller 0 and child 1
			// come from different collections.
			lockStatus = GetControllerAt(0);
			guideNode = (GGraph)GetChildAt(1);
		}
	}
}
