/*
 * A handbook button with a looping tips skeleton; HadTips shows or hides it together with the
 * activate controller page. SetAlpha moves the tips graph far away at alpha 0 and puts it back at
 * its saved position otherwise.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using DG.Tweening;
using Spine.Unity;


namespace EducationUI
{
	public class HandbookBtn : GButton
	{
		Vector2 _tipGraphXY;

		public Controller activateStatus;
		public GGraph tipGraph;
		public const string URL = "ui://i5c3g3lsl6xwtadivd";

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			awake();
		}

		public override void Dispose()
		{
			onGObjectDestroy();
			base.Dispose();
		}

		void awake()
		{
			// Saved before anything moves the tips graph, so SetAlpha can restore it.
			_tipGraphXY = tipGraph.xy;
			var tipsSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_414", 2f, tipGraph);
			tipsSa.setAnimation("ui2", true);
			HadTips(false);
		}

		public void HadTips(bool hadTips)
		{
			tipGraph.visible = hadTips;
			activateStatus.selectedIndex = hadTips ? 1 : 0;
		}

		public void SetAlpha(float alpha)
		{
			this.alpha = alpha;
			if (this.alpha == 0)
			{
				// Scaling the saved position pushes it far out, e.g. (30, 20) becomes (300000,
				// 200000).
				tipGraph.xy = _tipGraphXY * 10000;

			}
			else
			{
				tipGraph.xy = _tipGraphXY;
			}
		}

		void onGObjectDestroy()
		{
		}

		public static HandbookBtn CreateInstance()
		{
			return (HandbookBtn)UIPackage.CreateObject("EducationUI", "HandbookBtn");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			activateStatus = GetControllerAt(0);
			tipGraph = (GGraph)GetChildAt(3);
		}
	}
}
