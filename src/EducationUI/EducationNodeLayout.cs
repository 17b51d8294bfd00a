/*
 * Binds the package layout to fields. CreateInstance builds the "EducationNode" object from the
 * "EducationUI" package, and ConstructFromXML looks up controllers, children and transitions by
 * index. The indices follow the child order in the package, so reordering children there changes
 * which object each field receives and can make the casts throw.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using DG.Tweening;

namespace EducationUI
{
		public partial class EducationNode : GComponent
		{
				public Controller eventType;
				public Controller aniStatus;
				public TableNode tableNode;
				public GButton testButton;
				public UserLevelPlateNode userLevelPlateNode;
				public GButton trashBtn;
				public GButton settingBtn;
				public GLabel gemResourceNode;
				public GList gastronomeList;
				public GList gastronomeList1;
				public RightBtnNodes rightBtnList;
				public GList gastronomeList2;
				public GGraph gourmetGoldSaNode1;
				public GGraph gourmetGoldSaNode2;
				public GButton backButton;
				public HandbookBtn handbookBtn;
				public WorldMapBtn worldMapBtn;
				public GGraph guideNode;
				public GGraph worldMapGuideNode;
				public GGraph rankGuideNode;
				public GGraph shopGuideNode;
				public Transition showAni;
				public Transition initShowAni;
				public const string URL = "ui://i5c3g3lsgwnt0";

				public static EducationNode CreateInstance ()
				{
						return (EducationNode)UIPackage.CreateObject ("EducationUI", "EducationNode");
				}

				public override void ConstructFromXML (XML xml)
				{
						base.ConstructFromXML (xml);

						// Controller 1 is the aniStatus that the entrance code switches between 0
						// and 1.
						eventType = GetControllerAt (0);
						aniStatus = GetControllerAt (1);
						tableNode = (TableNode)GetChildAt (0);
						testButton = (GButton)GetChildAt (1);
						userLevelPlateNode = (UserLevelPlateNode)GetChildAt (2);
						trashBtn = (GButton)GetChildAt (3);
						settingBtn = (GButton)GetChildAt (4);
						gemResourceNode = (GLabel)GetChildAt (5);
						gastronomeList = (GList)GetChildAt (6);
						gastronomeList1 = (GList)GetChildAt (7);
						rightBtnList = (RightBtnNodes)GetChildAt (8);
						gastronomeList2 = (GList)GetChildAt (9);
						gourmetGoldSaNode1 = (GGraph)GetChildAt (10);
						gourmetGoldSaNode2 = (GGraph)GetChildAt (11);
						backButton = (GButton)GetChildAt (12);
						handbookBtn = (HandbookBtn)GetChildAt (13);
						worldMapBtn = (WorldMapBtn)GetChildAt (14);
						guideNode = (GGraph)GetChildAt (15);
						worldMapGuideNode = (GGraph)GetChildAt (16);
						rankGuideNode = (GGraph)GetChildAt (17);
						shopGuideNode = (GGraph)GetChildAt (18);
						showAni = GetTransitionAt (0);
						initShowAni = GetTransitionAt (1);
				}
		}
}
