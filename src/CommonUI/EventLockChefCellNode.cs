/*
 * A button cell for a chef given as ChefData. reloadData resolves the matching UI data by id from
 * the shared main data and shows its icon.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace CommonUI
{
	public class EventLockChefCellNode : GButton
	{
        public ChefData chefData;
		public GLoader iconNode;
		public GImage bg;
		public const string URL = "ui://qplaitbvp162tadiwz";

		public static EventLockChefCellNode CreateInstance()
		{
			return (EventLockChefCellNode)UIPackage.CreateObject("CommonUI", "EventLockChefCellNode");
		}
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			// Child 0 is not bound; the icon is child 1 and the background child 2, which is the
			// reverse of EventChefCellNode.
			iconNode = (GLoader)GetChildAt(1);
			bg = (GImage)GetChildAt(2);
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
        public void reloadData(ChefData chefData)
        {
            this.chefData = chefData;
            // ChefData carries only the id, so the icon config is fetched through the UI data
            // lookup.
            var uiData = EducationUI.EducationNode.Instance.mainData.getChefUIDataById(chefData.id);
            this.iconNode.url = uiData.objectConfig.FullUrl;
        }
	}
}
