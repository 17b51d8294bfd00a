/*
 * Component wrapper that binds three loaders at child indices 0 to 2, once the base call has built
 * the children.
 */
namespace EducationUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class Runwayevent1Node: GComponent
	{
		public GLoader runwayBg;
		public GLoader runwayEffectTop;
		public GLoader runwayEffectBottom;
		public const string URL = "ui://i5c3g3lspccstadiwc";
	
		public static Runwayevent1Node CreateInstance()
		{
			return (Runwayevent1Node)UIPackage.CreateObject("EducationUI", "Runwayevent1Node");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			// The binding order mirrors the layout order, so reordering children in the package
			// means updating these indices.
			runwayBg = (GLoader)GetChildAt(0);
			runwayEffectTop = (GLoader)GetChildAt(1);
			runwayEffectBottom = (GLoader)GetChildAt(2);
		}
	}
}
