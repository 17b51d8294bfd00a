/*
 * Typed wrapper that binds two controllers, thirteen children and one transition, so callers reach
 * them as fields. Several children are themselves typed wrappers (StartNode, EndNode,
 * CuttingBoardNode, SpeedBtn, QuickBuyBtn, ShopBtn). Their casts hold only when those classes are
 * registered as package item extensions before this component is created.
 */
namespace EducationUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class TableNode: GComponent
	{
		public Controller eventType;
		public Controller aniStatus;
		public GLoader runwayBg;
		public GGraph ltNode;
		public GGraph rbNode;
		public GGraph checkCircleGraph;
		public StartNode startNode;
		public EndNode endNode;
		public CuttingBoardNode cuttingBoardNode;
		public GGraph speedGuideNode;
		public GGraph quickBuyGuideNode;
		public SpeedBtn speedBtn;
		public QuickBuyBtn quickBuyBtn;
		public GGraph shopGuideNode;
		public ShopBtn shopBtn;
		public Transition showAni;
		public const string URL = "ui://i5c3g3lspekttadiub";
	
		public static TableNode CreateInstance()
		{
			return (TableNode)UIPackage.CreateObject("EducationUI", "TableNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			eventType = GetControllerAt(0);
			aniStatus = GetControllerAt(1);
			// Child indices 0 to 12 are all bound in order, so inserting a child in the package
			// shifts every later index here.
			runwayBg = (GLoader)GetChildAt(0);
			ltNode = (GGraph)GetChildAt(1);
			rbNode = (GGraph)GetChildAt(2);
			checkCircleGraph = (GGraph)GetChildAt(3);
			startNode = (StartNode)GetChildAt(4);
			endNode = (EndNode)GetChildAt(5);
			cuttingBoardNode = (CuttingBoardNode)GetChildAt(6);
			speedGuideNode = (GGraph)GetChildAt(7);
			quickBuyGuideNode = (GGraph)GetChildAt(8);
			speedBtn = (SpeedBtn)GetChildAt(9);
			quickBuyBtn = (QuickBuyBtn)GetChildAt(10);
			shopGuideNode = (GGraph)GetChildAt(11);
			shopBtn = (ShopBtn)GetChildAt(12);
			showAni = GetTransitionAt(0);
		}
	}
}
