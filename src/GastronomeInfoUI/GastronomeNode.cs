/*
 * Component wrapper that binds a controller and children 0 to 6: a label, an image, a text field,
 * two buttons, a list and a plain component.
 */
namespace GastronomeInfoUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class GastronomeNode: GComponent
	{
		public Controller status;
		public GLabel titleNode;
		public GImage bg1;
		public GTextField descLabel;
		public GButton adsBtn;
		public GList skillDescList;
		public GComponent rewardIconNode;
		public GButton getBtn;
		public const string URL = "ui://53tvk1qqpvl93";
	
		public static GastronomeNode CreateInstance()
		{
			return (GastronomeNode)UIPackage.CreateObject("GastronomeInfoUI", "GastronomeNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			status = GetControllerAt(0);
			titleNode = (GLabel)GetChildAt(0);
			bg1 = (GImage)GetChildAt(1);
			descLabel = (GTextField)GetChildAt(2);
			adsBtn = (GButton)GetChildAt(3);
			skillDescList = (GList)GetChildAt(4);
			// rewardIconNode is typed only as GComponent, so callers get no bound subfields for
			// it.
			rewardIconNode = (GComponent)GetChildAt(5);
			getBtn = (GButton)GetChildAt(6);
		}
	}
}
