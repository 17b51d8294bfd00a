/*
 * A button cell that shows a chef's icon. reloadData stores the chef UI data and loads the image
 * from its object config into iconNode.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace CommonUI
{
	public class EventChefCellNode : GButton
	{
        public ChefUIData chefUIData;
		public GImage bg;
		public GLoader iconNode;
		public const string URL = "ui://qplaitbvozg7tahh";

		public static EventChefCellNode CreateInstance()
		{
			return (EventChefCellNode)UIPackage.CreateObject("CommonUI", "EventChefCellNode");
		}
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			bg = (GImage)GetChildAt(0);
			iconNode = (GLoader)GetChildAt(1);
		}
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			Awake();
		}
		public override void Dispose()
		{
			OnDestroy();
			base.Dispose();
		}
		private void Awake()
		{
		}
		private void OnDestroy()
		{
		}
        public void reloadData(ChefUIData ChefUIData)
        {
            this.chefUIData = ChefUIData;
            // The icon URL comes from the stored data's object config, so both chefUIData and its
            // objectConfig have to be non-null here.
            this.iconNode.url = chefUIData.objectConfig.FullUrl;
        }
	}
}
