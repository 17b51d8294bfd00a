/*
 * Shows a description that scrolls by touch only when the text is taller than the node; ReloadDesc
 * sets the text and decides scrolling by comparing the measured heights.
 */
using FairyGUI;

namespace ShopUI
{
	public class ChefDescNode : GComponent
	{
		public const string URL = "ui://5l51tv0dun82o";

		public GTextField  descLabel;

		public ChefDescNode()
		{
		}
		public void ReloadDesc(string desc)
		{
			descLabel.text = desc;

			scrollPane.touchEffect = descLabel.actualHeight > this.actualHeight;
		}
		public static ChefDescNode CreateInstance()
		{
			return (ChefDescNode)UIPackage.CreateObject("ShopUI","ChefDescNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			descLabel = (GTextField)GetChildAt(0);
		}
	}
}
