/*
 * Builds a food lid from a Spine skeleton drawn into its graph child plus a chef node. The
 * skeleton is exposed as sa for callers to animate, and the lid ignores touches.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using Spine.Unity;


namespace EducationUI
{
	public class FoodLidNode : GComponent
	{
		public GGraph graph;
		public FoodLidChefNode chefNode;
		public const string URL = "ui://i5c3g3lsdsuqtadiwu";

		public SkeletonAnimation sa { get; private set; }
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_401", 2f, graph);
			touchable = false;
		}

		public static FoodLidNode CreateInstance()
		{
			return (FoodLidNode)UIPackage.CreateObject("EducationUI", "FoodLidNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			graph = (GGraph)GetChildAt(0);
			chefNode = (FoodLidChefNode)GetChildAt(1);
		}
	}
}
