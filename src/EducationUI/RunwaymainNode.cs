/*
 * Component wrapper that binds the loader at child index 0 after the base builds the layout;
 * CreateInstance casts the package object to this type.
 */
namespace EducationUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class RunwaymainNode: GComponent
	{
		public GLoader runwayBg;
		public const string URL = "ui://i5c3g3lspccstadiwb";
	
		public static RunwaymainNode CreateInstance()
		{
			return (RunwaymainNode)UIPackage.CreateObject("EducationUI", "RunwaymainNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			runwayBg = (GLoader)GetChildAt(0);
		}
	}
}
