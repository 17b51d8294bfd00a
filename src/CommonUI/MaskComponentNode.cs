/*
 * Wraps a CommonUI component and caches the GGraph at child index 0. That graph is the only part
 * the class exposes.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class MaskComponentNode : GComponent
	{
		public GGraph maskNode;
		public const string URL = "ui://qplaitbv7xqrtadiy6";

		public MaskComponentNode()
		{
		}

		public static MaskComponentNode CreateInstance()
		{
			return (MaskComponentNode)UIPackage.CreateObject("CommonUI", "MaskComponentNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			maskNode = (GGraph)GetChildAt(0);
		}
	}
}
