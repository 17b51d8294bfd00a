/*
 * Component wrapper with the same binding shape as Runwayevent1Node: three loaders read from child
 * indices 0, 1 and 2.
 */
namespace EducationUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class Runwayevent4Node: GComponent
	{
		public GLoader runwayBg;
		public GLoader runwayEffectTop;
		public GLoader runwayEffectBottom;
		public const string URL = "ui://i5c3g3lspccstadiwg";
	
		public static Runwayevent4Node CreateInstance()
		{
			return (Runwayevent4Node)UIPackage.CreateObject("EducationUI", "Runwayevent4Node");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			// Indices follow the package's child order, and a GLoader must sit at each one.
			runwayBg = (GLoader)GetChildAt(0);
			runwayEffectTop = (GLoader)GetChildAt(1);
			runwayEffectBottom = (GLoader)GetChildAt(2);
		}
	}
}
