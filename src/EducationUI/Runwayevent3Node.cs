/*
 * Component wrapper that binds six children at indices 0 to 5: images at 0, 1, 4 and 5, and graphs
 * at 2 and 3.
 */
namespace EducationUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class Runwayevent3Node: GComponent
	{
		public GImage runwayBg1;
		public GImage runwayBg2;
		public GGraph runwayBg11;
		public GGraph runwayBg22;
		public GImage runwayBg111;
		public GImage runwayBg222;
		public const string URL = "ui://i5c3g3lspccstadiwf";
	
		public static Runwayevent3Node CreateInstance()
		{
			return (Runwayevent3Node)UIPackage.CreateObject("EducationUI", "Runwayevent3Node");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			// Each cast must match the child's type at that index in the package layout, or it
			// throws.
			runwayBg1 = (GImage)GetChildAt(0);
			runwayBg2 = (GImage)GetChildAt(1);
			runwayBg11 = (GGraph)GetChildAt(2);
			runwayBg22 = (GGraph)GetChildAt(3);
			runwayBg111 = (GImage)GetChildAt(4);
			runwayBg222 = (GImage)GetChildAt(5);
		}
	}
}
