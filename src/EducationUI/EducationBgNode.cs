/*
 * Wraps the EducationUI background: an eventType controller, a base graph, a texture loader and
 * four effect loaders. ConstructFromXML caches them from child indices 0 to 5. EducationUIBinder
 * registers the class through its URL constant.
 */
using FairyGUI;
using FairyGUI.Utils;
using EducationUI;

namespace EducationUI
{
	public class EducationBgNode : GComponent
	{
		public Controller eventType;
		public GGraph bg;
		public GLoader bgTexture;
		public GLoader effectBg1;
		public GLoader effectBg2;
		public GLoader effectBg3;
		public GLoader effectBg4;
		public const string URL = "ui://i5c3g3lsfsg3tadiuk";

		public EducationBgNode()
		{
		}

		public static EducationBgNode CreateInstance()
		{
			return (EducationBgNode)UIPackage.CreateObject("EducationUI", "EducationBgNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Controller 0 is separate from child 0; its selected page drives whatever the layout
			// binds to it.
			eventType = GetControllerAt(0);
			bg = (GGraph)GetChildAt(0);
			bgTexture = (GLoader)GetChildAt(1);
			// The four effect loaders take indices 2 to 5 in order, so effectBgN is child N+1.
			effectBg1 = (GLoader)GetChildAt(2);
			effectBg2 = (GLoader)GetChildAt(3);
			effectBg3 = (GLoader)GetChildAt(4);
			effectBg4 = (GLoader)GetChildAt(5);
		}
	}
}
