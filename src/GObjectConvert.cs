/*
 * Each method builds a tweener that reads and writes one GObject property through getter and
 * setter lambdas, so the animation goes through FairyGUI's own property setters. The shared target
 * helper tags the tweener with the object only when setTarget is true, which is what lets
 * DOTween.Kill on that object find it.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

/// <summary>
/// DOTween tweens of GObject properties, to be put into a sequence. With setTarget the tween is
/// also the object's own action, stopped by stopAllActions.
/// </summary>
public static class GObjectConvert
{
    private static Tweener target(Tweener tween, GObject obj, bool setTarget)
    {
        return setTarget ? tween.SetTarget(obj) : tween;
    }

    public static Tweener DoTweenScale(this GObject obj, Vector2 to, float duration, bool setTarget = false)
    {
        // The start value comes from the getter when the tween starts playing, not when it is
        // built.
        return target(DOTween.To(() => obj.scale, v => obj.scale = v, to, duration), obj, setTarget);
    }

    public static Tweener DoTweenFade(this GObject obj, float alpha, float duration, bool setTarget = false)
    {
        return target(DOTween.To(() => obj.alpha, v => obj.alpha = v, alpha, duration), obj, setTarget);
    }

    public static Tweener DoTweenMove(this GObject obj, Vector2 to, float duration, bool setTarget = false)
    {
        return target(DOTween.To(() => obj.xy, v => obj.xy = v, to, duration), obj, setTarget);
    }

    public static Tweener DoTweenMoveY(this GObject obj, float y, float duration, bool setTarget = false)
    {
        // Only y is animated, so a separate tween can drive x at the same time.
        return target(DOTween.To(() => obj.y, v => obj.y = v, y, duration), obj, setTarget);
    }

    public static Tweener DoTweenRotate(this GObject obj, float angle, float duration, bool setTarget = false)
    {
        // Tweens to an absolute angle by plain float steps: from 350 to 10 it turns back through
        // 340 degrees rather than forward 20.
        return target(DOTween.To(() => obj.rotation, v => obj.rotation = v, angle, duration), obj, setTarget);
    }
}
