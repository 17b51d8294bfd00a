/*
 * Shows a rotating plate of food whose background is a Spine skeleton. Each new instance takes the
 * next of four skeleton names in turn, places the food and plate images on the skeleton's food
 * bone, and ignores touches. The speedup and isTop flags together choose one of four looping
 * clips. nodeStatus switches the status controller between the food page and the other page.
 * CreateInstance(uiData) sets the food icon, the food status and the top state after construction.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using Spine;
using Spine.Unity;

namespace EducationUI
{

	public class FoodCircleNode : GComponent
	{
		private static string[] SaNames = {
            "eft_ui_404",
            "eft_ui_419",
            "eft_ui_420",
            "eft_ui_421",
        };

		/// <summary>
		/// Shared by all instances: each construction takes the next name and advances, so the
		/// fifth node reuses the first name.
		/// </summary>
		static int SaNameIndex = 0;

		public Controller status;
		public GGraph backGraph;
		public GImage plateNode;
		public GLoader foodNode;
		public const string URL = "ui://i5c3g3lsplnctadiwh";

		FoodCircleNodeStatus _nodeStatus;
		public FoodCircleNodeStatus nodeStatus
		{
			set
			{
				// Repeated values are ignored. Food selects controller page 0, and every other
				// status selects page 1.
				if (_nodeStatus == value)
				{
					return;
				}
				_nodeStatus = value;
				if (_nodeStatus == FoodCircleNodeStatus.Food)
				{
					status.selectedIndex = 0;
				}
				else
				{
					status.selectedIndex = 1;
				}
			}
			get
			{
				return _nodeStatus;
			}
		}

		bool _speedup = false;
		public bool speedup
		{
			set
			{
				// An unchanged value does nothing; a changed one re-chooses the clip, as isTop
				// does below.
				if (_speedup == value)
				{
					return;
				}
				_speedup = value;
				updateAnimation();
			}
		}

		bool _isTop = false;
		public bool isTop
		{
			set
			{
				if (_isTop == value)
				{
					return;
				}
				_isTop = value;
				updateAnimation();
			}
		}

		public float speed;
		public int direction;

		static public FoodCircleNode CreateInstance(FoodUIData uiData)
		{
			var node = (FoodCircleNode)UIPackage.CreateObject("EducationUI", "FoodCircleNode");
			node.updateByUIData(uiData);
			return node;
		}

		Bone _foodBone;
		SkeletonAnimation _circleSa;
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			var saName = SaNames[SaNameIndex % SaNames.Length];
			_circleSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(saName, 2f, backGraph);
			updateAnimation();

			_foodBone = _circleSa.getBoneByName("food");
			// Spine world Y points up and FairyGUI y points down, so Y is negated. Adding half the
			// size measures the bone from the node's center.
			foodNode.position = new Vector2(
				_foodBone.WorldX + width * 0.5f,
				(_foodBone.WorldY * -1) + height * 0.5f
			);
			plateNode.position = foodNode.position;
			this.touchable = false;

			SaNameIndex++;
		}

		public void updateByUIData(FoodUIData uiData)
		{
			foodNode.url = uiData.objectConfig.FullUrl;
			nodeStatus = FoodCircleNodeStatus.Food;
			isTop = true;
		}

		public void updateAnimation()
		{
			// speedup chooses between the speedup and normal clips, and isTop chooses suffix 1 or
			// 2. For example, speedup without top plays speedup2.
			if (_speedup && _isTop)
			{
				_circleSa.setAnimation("speedup1", true);
			}
			else if (_speedup && !_isTop)
			{
				_circleSa.setAnimation("speedup2", true);
			}
			else if (!_speedup && _isTop)
			{
				_circleSa.setAnimation("normal1", true);
			}
			else if (!_speedup && !_isTop)
			{
				_circleSa.setAnimation("normal2", true);
			}
		}

		public static FoodCircleNode CreateInstance()
		{
			return (FoodCircleNode)UIPackage.CreateObject("EducationUI", "FoodCircleNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			status = GetControllerAt(0);
			backGraph = (GGraph)GetChildAt(0);
			plateNode = (GImage)GetChildAt(1);
			foodNode = (GLoader)GetChildAt(2);
		}
	}
}
