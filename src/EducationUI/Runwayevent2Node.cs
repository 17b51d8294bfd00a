/*
 * Component wrapper that binds a single loader, taken from child index 7; the children before it
 * stay unbound.
 */
namespace EducationUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class Runwayevent2Node: GComponent
	{
		public GLoader runwayBg;
		public const string URL = "ui://i5c3g3lspccstadiwd";
	
		public static Runwayevent2Node CreateInstance()
		{
			return (Runwayevent2Node)UIPackage.CreateObject("EducationUI", "Runwayevent2Node");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			// Index 7 means the layout must hold at least eight children, and the eighth must be a
			// GLoader.
			runwayBg = (GLoader)GetChildAt(7);
		}
	}
}
