/*
 * The shop's root panel: it binds its controllers, title, tab buttons, background, list and
 * transitions by child index. A tap on the chef tab posts a guide notification, and
 * getChefCellNode searches the list for a chef cell that can currently be bought.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace ShopUI
{
	public class ShopNode : GComponent
	{
		public Controller status;
		public Controller eventType;
		public GLabel titleNode;
		public GButton foodTapBtn;
		public GButton epocureTapBtn;
		public GLoader bg;
		public GList list;
		public GTextField eventTitleLabel;
		public Transition showAni;
		public Transition tapAni1;
		public Transition tapAni2;
		public const string URL = "ui://5l51tv0dl6xw1";

		public static ShopNode CreateInstance ()
		{
			return (ShopNode)UIPackage.CreateObject ("ShopUI", "ShopNode");
		}

		public override void ConstructFromXML (XML xml)
		{
			base.ConstructFromXML (xml);

			status = GetControllerAt (0);
			eventType = GetControllerAt (1);
			titleNode = (GLabel)GetChildAt (0);
			foodTapBtn = (GButton)GetChildAt (1);
			epocureTapBtn = (GButton)GetChildAt (2);
			bg = (GLoader)GetChildAt (3);
			list = (GList)GetChildAt (4);
			eventTitleLabel = (GTextField)GetChildAt (5);
			showAni = GetTransitionAt (0);
			tapAni1 = GetTransitionAt (1);
			tapAni2 = GetTransitionAt (2);
		}

		public override void ConstructFromResource ()
		{
			base.ConstructFromResource ();

			// Only the chef tab gets a handler here, and tapping it just notifies the guide.
			epocureTapBtn.onClick.Add (epocureTapBtnEvent);
		}

		void epocureTapBtnEvent ()
		{
			GuideDataHandler.PostNotification ("ShopWindowTapChefGemNotification", null, null);
		}

		public ChefCellNode getChefCellNode ()
		{
			// Children are checked in list order and cells of other types are skipped. The first
			// chef cell with canBuyChef wins, and null means none qualifies.
			GObject[] array = list.GetChildren ();
			foreach (GObject o in array) {
				ChefCellNode node = o as ChefCellNode;
				if (node == null) {
					continue;
				}
				if (node.canBuyChef) {
					return node;
				}
			}
			return null;
		}


	}
}
