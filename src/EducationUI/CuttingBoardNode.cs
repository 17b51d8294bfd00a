/*
 * Wraps the EducationUI cutting board: two controllers, an icon loader, fifteen PlateNode slots,
 * an add button and a guide graph. CreateInstance builds it from the EducationUI package, and
 * ConstructFromXML caches every part by index after the base build. EducationUIBinder.BindAll
 * registers both this class and PlateNode, and it must run first so the created objects and nested
 * plates have these types.
 */
using FairyGUI;
using FairyGUI.Utils;
using EducationUI;

namespace EducationUI
{
	public class CuttingBoardNode : GComponent
	{
		public Controller countStatus;
		public Controller eventType;
		public GLoader iconNode;
		public PlateNode plateNode1;
		public PlateNode plateNode2;
		public PlateNode plateNode3;
		public PlateNode plateNode4;
		public PlateNode plateNode5;
		public PlateNode plateNode6;
		public PlateNode plateNode7;
		public PlateNode plateNode8;
		public PlateNode plateNode9;
		public PlateNode plateNode10;
		public PlateNode plateNode11;
		public PlateNode plateNode12;
		public PlateNode plateNode13;
		public PlateNode plateNode14;
		public PlateNode plateNode15;
		public GButton plateAddBtn;
		public GGraph guideNode;
		public const string URL = "ui://i5c3g3lsfsg3tadiv6";

		public CuttingBoardNode()
		{
		}

		public static CuttingBoardNode CreateInstance()
		{
			return (CuttingBoardNode)UIPackage.CreateObject("EducationUI", "CuttingBoardNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Controllers have their own numbering, separate from the child indices used below.
			countStatus = GetControllerAt(0);
			eventType = GetControllerAt(1);
			iconNode = (GLoader)GetChildAt(0);
			// The plates fill child indices 1 to 15 in order, so plateNodeN is always child N.
			// Each cast depends on PlateNode being the registered extension for the plate item.
			plateNode1 = (PlateNode)GetChildAt(1);
			plateNode2 = (PlateNode)GetChildAt(2);
			plateNode3 = (PlateNode)GetChildAt(3);
			plateNode4 = (PlateNode)GetChildAt(4);
			plateNode5 = (PlateNode)GetChildAt(5);
			plateNode6 = (PlateNode)GetChildAt(6);
			plateNode7 = (PlateNode)GetChildAt(7);
			plateNode8 = (PlateNode)GetChildAt(8);
			plateNode9 = (PlateNode)GetChildAt(9);
			plateNode10 = (PlateNode)GetChildAt(10);
			plateNode11 = (PlateNode)GetChildAt(11);
			plateNode12 = (PlateNode)GetChildAt(12);
			plateNode13 = (PlateNode)GetChildAt(13);
			plateNode14 = (PlateNode)GetChildAt(14);
			plateNode15 = (PlateNode)GetChildAt(15);
			// The add button and guide graph follow the plates at 16 and 17. Adding or removing a
			// plate in the layout shifts these indices, and the casts then fail.
			plateAddBtn = (GButton)GetChildAt(16);
			guideNode = (GGraph)GetChildAt(17);
		}
	}
}
