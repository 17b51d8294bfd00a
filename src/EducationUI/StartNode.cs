/*
 * The start area, tying together the kitchen table pot, the food circle counter and a pool of
 * one-shot Spine effects. prepareAnimation and runBeginAnimation pass the call on to the pot and
 * the circle. runEffectAnimation plays the "ui1" clip of "eft_ui_403" at the position of
 * effectGraph and reuses a hidden effect when there is one. The pool is only created in
 * ConstructFromResource.
 */
using FairyGUI;
using FairyGUI.Utils;
using Spine.Unity;
using UnityEngine;

namespace EducationUI
{
    public class StartNode : GComponent
    {
        public Controller eventType;
        public KitchenTableNode kitchenTableNode;
        public StartFoodCircleNode circleNode;
        public GGraph effectGraph;
        public const string URL = "ui://i5c3g3lsfsg3tadiut";

        /// <summary>
        /// Effect pool; an entry counts as free when its graph is hidden.
        /// </summary>
        private ExtendList<SkeletonAnimation> _sas;

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            _sas = new ExtendList<SkeletonAnimation>();
        }

        public void prepareAnimation()
        {
            kitchenTableNode.potPrepare();
        }

        public void runBeginAnimation()
        {
            // The pot only accepts this reset while in Prepare, but the circle pop always plays.
            kitchenTableNode.potCookReset();
            circleNode.startAnimation();
        }

        public void runEffectAnimation()
        {
            SkeletonAnimation sa = null;
            foreach (var node in _sas.ToArray)
            {
                // Only a hidden graph is reused. If none is hidden, a new effect is created and
                // added, so the pool grows with the number of effects visible at once.
                if (!node.graph.visible)
                {
                    sa = node;
                    break;
                }
            }
            if (sa == null)
            {
                sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_403");
                AddChild(sa.graph);
                _sas.Add(sa);
            }
            
            sa.graph.visible = true;
            // The effect is moved onto effectGraph each time, since a reused effect may keep an
            // older position.
            sa.graph.xy = effectGraph.xy;
            sa.runHideActionByAnimation("ui1");
        }

        public static StartNode CreateInstance()
        {
            return (StartNode)UIPackage.CreateObject("EducationUI", "StartNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            eventType = GetControllerAt(0);
            kitchenTableNode = (KitchenTableNode)GetChildAt(2);
            circleNode = (StartFoodCircleNode)GetChildAt(3);
            effectGraph = (GGraph)GetChildAt(4);
        }
    }
}
