using DG.Tweening;
using FairyGUI;
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Helpers the game uses on a SkeletonAnimation made by SkeletonAnimation_Init. Bone positions are
/// in the holder graph's space with Spine's y axis pointing up.
/// </summary>
public static class SkeletonAnimationConvert
{
    /// <summary>
    /// Plays name on the track with the loop setting the effect was made with; returns its
    /// length in seconds.
    /// </summary>
    public static float setAnimation(this SkeletonAnimation sa, string name)
    {
        return sa.setAnimation(name, sa.loop);
    }

    public static float setAnimation(this SkeletonAnimation sa, string name, bool loop, int track = 0, float delay = 0)
    {
        TrackEntry entry = sa.state.SetAnimation(track, name, loop);
        entry.Delay = delay;
        return entry.Animation.Duration;
    }

    /// <summary>
    /// Plays name once, then takes the graph off its parent (disposing it if asked); returns
    /// the length.
    /// </summary>
    public static float runRemoveActionByAnimation(this SkeletonAnimation sa, string name, bool dispose)
    {
        GGraph holder = sa.graph;
        float duration = sa.setAnimation(name, false);
        holder.CreateSequence(true).AppendInterval(duration).AppendCallback(() => holder.removeFromParent(dispose));
        return duration;
    }

    /// <summary>
    /// Plays name once, then hides the graph so it can be used again.
    /// </summary>
    public static void runHideActionByAnimation(this SkeletonAnimation sa, string name)
    {
        GGraph holder = sa.graph;
        float duration = sa.setAnimation(name, false);
        holder.CreateSequence(true).AppendInterval(duration).AppendCallback(() => holder.visible = false);
    }

    /// <summary>
    /// Plays the animations one after another; the last one loops.
    /// </summary>
    public static void runSeriesAnimation(this SkeletonAnimation sa, string[] names)
    {
        sa.state.SetAnimation(0, names[0], names.Length == 1);
        for (int i = 1; i < names.Length; i++)
        {
            sa.state.AddAnimation(0, names[i], i == names.Length - 1, 0);
        }
    }

    public static Bone getBoneByName(this SkeletonAnimation sa, string name)
    {
        return sa.skeleton.FindBone(name);
    }

    public static Vector2 getBonePosition(this SkeletonAnimation sa, GGraph holder, Bone bone)
    {
        return holder.TransformPoint(new Vector2(bone.WorldX, -bone.WorldY), holder.parent);
    }

    public static void clearTracks(this SkeletonAnimation sa)
    {
        sa.state.ClearTracks();
    }
}
