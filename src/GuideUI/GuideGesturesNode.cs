/*
 * A guide hand pointer that turns to point in one direction and plays a looping gather animation
 * on its GesturesMainNode child. Each gather fires the "doEffectEvent" hook, which restarts the
 * child's spread effect. GuideNodeLayer assigns layerNode and then drives the pointer through the
 * direction methods, HadGestures, HadEffect and PlayStopAni. GesturesTypeString lists the string
 * keys that the layer maps onto those direction methods.
 */
using FairyGUI;

public class GesturesTypeString
{
	public const string Left = "left";
	public const string Right = "right";
	public const string Top = "top";
	public const string Down = "down";
	public const string LeftOblique = "leftOblique";
}

namespace GuideUI
{
	public class GuideGesturesNode : FairyGUI.GComponent
	{
		bool _hadGestures;
		bool _hadEffect;
		public GesturesType gesturesType;
		public GuideNodeLayer layerNode;

		public GesturesMainNode gesturesNode;

		public const string URL = "ui://8zd6mgzzqu4x0";

		/// <summary>
		/// The setter also shows or hides the whole pointer, so it needs gesturesNode to be bound
		/// by ConstructFromXML.
		/// </summary>
		public bool HadGestures {
			get {
				return _hadGestures;
			}
			set {
				_hadGestures = value;
				gesturesNode.visible = _hadGestures;
			}
		}

		/// <summary>
		/// When true, MoveEffectEvent skips the layer-wide spread effect.
		/// </summary>
		public bool HadEffect {
			get {
				return _hadEffect;
			}
			set {
				_hadEffect = value;
				gesturesNode.effectNode.visible = _hadEffect;
			}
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

		void Awake()
		{
			// The hook name must match the label used inside the gesture transition.
			gesturesNode.ani.SetHook("doEffectEvent", DoEffectEvent);
		}

		void OnDestroy()
		{
		}

        /// <summary>
        /// 播放停止动画
        /// </summary>
		public void PlayStopAni()
		{
			gesturesNode.ani.Stop();
			// After a stop the main status goes to 0 and the effect statuses go to 1.
			gesturesNode.aniStatus.selectedIndex = 0;
			gesturesNode.effectNode.ani.Stop();
			gesturesNode.effectNode.aniStatus.selectedIndex = 1;

			// layerNode stays null until GuideNodeLayer's Awake assigns it, so the layer effect is
			// stopped only after that.
			if (layerNode != null)
			{
				layerNode.gestureEffectNode.ani.Stop();
				layerNode.gestureEffectNode.aniStatus.selectedIndex = 1;
			}
		}

        /// <summary>
        /// 播放聚拢动画
        /// </summary>
		public void PlayAnimation()
		{
			gesturesNode.ani.Stop();
			gesturesNode.aniStatus.selectedIndex = 0;
			// Asks for 999999 repetitions with no delay.
			gesturesNode.ani.Play(999999, 0f, null);
		}

        /// <summary>
        /// 聚拢动画时扩散效果
        /// </summary>
		void DoEffectEvent()
		{
			gesturesNode.effectNode.ani.Stop();
			gesturesNode.effectNode.aniStatus.selectedIndex = 1;
			gesturesNode.effectNode.ani.Play();
		}

        /// <summary>
        /// 手势左右移动 产生的主界面的扩散效果
        /// </summary>
		public void MoveEffectEvent()
		{
			// Plays on the layer's effect node only when a layer is attached and the pointer's own
			// effect is off.
			if (layerNode != null && !HadEffect)
			{
				layerNode.gestureEffectNode.ani.Stop();
				layerNode.gestureEffectNode.aniStatus.selectedIndex = 1;
				layerNode.gestureEffectNode.ani.Play();
			}
		}

        /// <summary>
        /// 旋转向左
        /// </summary>
		public void PlayLeftAnimation()
		{
			// Records the direction that GuideNodeLayer.GetTargetXY reads, and rotates the
			// pointer: Top 0, Right 90, Down 180, Left -90 and LeftOblique -45 degrees.
			gesturesType = GesturesType.Left;
			gesturesNode.rotation = -90;
		}

		public void PlayLeftObliqueAnimation()
		{
			gesturesType = GesturesType.LeftOblique;
			gesturesNode.rotation = -45;
		}

		public void PlayRightAnimation()
		{
			gesturesType = GesturesType.Right;
			gesturesNode.rotation = 90;
		}

		public void PlayTopAnimation()
		{
			gesturesType = GesturesType.Top;
			gesturesNode.rotation = 0f;
		}

		public void PlayDownAnimation()
		{
			gesturesType = GesturesType.Down;
			gesturesNode.rotation = 180;
		}

		public static GuideGesturesNode CreateInstance()
		{
			return (GuideGesturesNode)FairyGUI.UIPackage.CreateObject("GuideUI", "GuideGesturesNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Only child 1 is bound.
			gesturesNode = (GesturesMainNode)GetChildAt(1);
		}
	}
}
