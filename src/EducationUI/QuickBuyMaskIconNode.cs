/*
 * Component wrapper whose only binding is the loader at child index 0, set after the base builds
 * the children from XML.
 */
namespace EducationUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class QuickBuyMaskIconNode: GComponent
	{
		public GLoader iconNode;
		public const string URL = "ui://i5c3g3lsfsg3a68";
	
		public static QuickBuyMaskIconNode CreateInstance()
		{
			return (QuickBuyMaskIconNode)UIPackage.CreateObject("EducationUI", "QuickBuyMaskIconNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			iconNode = (GLoader)GetChildAt(0);
		}
	}
}
