/*
 * A food-circle counter with a pop animation. startAnimation stops any running tween and resets
 * the scale to 1, then grows it to 1.5 over 0.1 seconds and shrinks it back over about 0.133
 * seconds (0.2 / 1.5). Repeated calls therefore restart the pop from scale 1 instead of stacking
 * tweens.
 */
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace EducationUI
{
    public class StartFoodCircleNode : GComponent
    {
        public GTextField circleLabel;
        public GImage iconImage;
        public const string URL = "ui://i5c3g3lsraq9tadiws";

        public void startAnimation()
        {
            this.stopAllActions();
            scale = Vector2.one;
            var seq = this.CreateSequence();
            seq.Append(this.DoTweenScale(Vector2.one * 1.5f, 0.1f));
            seq.Append(this.DoTweenScale(Vector2.one, 0.2f / 1.5f));
        }

        public static StartFoodCircleNode CreateInstance()
        {
            return (StartFoodCircleNode)UIPackage.CreateObject("EducationUI", "StartFoodCircleNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            circleLabel = (GTextField)GetChildAt(0);
            iconImage = (GImage)GetChildAt(1);
        }
    }
}
