/*
 * Typed FairyGUI wrapper for a package component. CreateInstance builds it, and ConstructFromXML
 * binds its two children by index.
 */
namespace EducationUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class GourmetNode: GComponent
	{
		public GGraph backGraph;
		public GLoader loader;
		public const string URL = "ui://i5c3g3lsfolttadiw9";
	
		public static GourmetNode CreateInstance()
		{
			return (GourmetNode)UIPackage.CreateObject("EducationUI", "GourmetNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			// Children exist only after the base call has built them from the XML, so binding must
			// follow it.
			base.ConstructFromXML(xml);
			
			backGraph = (GGraph)GetChildAt(0);
			loader = (GLoader)GetChildAt(1);
		}
	}
}
