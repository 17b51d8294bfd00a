/*
 * Shows a food tile with an icon, a level label and an optional looping tips skeleton.
 * CreateInstance(uiData, createTipsSa) sets the flag before createExtraParts, so the skeleton is
 * built only when requested, and then fills the label and icon from the data.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using Spine.Unity;


namespace EducationUI
{
	public class FoodNode : GComponent
	{
		public bool createTipsSa = false;

		public GGraph backGraph;
		public GLoader loader;
		public FoodLevelNode levelNode;
		public GImage iningFoodNode;
		public GGraph tipsGraph;
		public const string URL = "ui://i5c3g3lspekttadiua";

		static public FoodNode CreateInstance(FoodUIData uiData, bool createTipsSa = false)
		{
			var node = (FoodNode)UIPackage.CreateObject("EducationUI", "FoodNode");
			node.createTipsSa = createTipsSa;
			node.createExtraParts();
			node.updateByUIData(uiData);
			return node;
		}

		void createExtraParts()
		{
			if (createTipsSa)
			{
				var tipsSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_407", 2f, tipsGraph);
				tipsSa.setAnimation("ui1", true);
				// The skeleton is already playing while its graph is hidden, so showing tipsGraph
				// reveals a running loop.
				tipsGraph.visible = false;
			}
		}

		public void updateByUIData(FoodUIData uiData)
		{
			levelNode.levelLabel.text = uiData.idString;
			loader.url = uiData.objectConfig.FullUrl;
		}

		/// <summary>
		/// This overload builds no tips skeleton and fills no content.
		/// </summary>
		public static FoodNode CreateInstance()
		{
			return (FoodNode)UIPackage.CreateObject("EducationUI", "FoodNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			backGraph = (GGraph)GetChildAt(0);
			loader = (GLoader)GetChildAt(1);
			levelNode = (FoodLevelNode)GetChildAt(2);
			iningFoodNode = (GImage)GetChildAt(3);
			tipsGraph = (GGraph)GetChildAt(4);
		}
	}
}
