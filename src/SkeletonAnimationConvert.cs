using DG.Tweening;
using FairyGUI;
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Members the game uses on a SkeletonAnimation made by SkeletonAnimation_Init. Bone positions are
/// in the holder graph's space with Spine's y axis pointing up.
/// </summary>
public static class SkeletonAnimationConvert
{
    extension(SkeletonAnimation sa)
    {
        public GGraph graph
        {
            get
            {
                GGraph holder;
                SkeletonAnimation_Init.graphs.TryGetValue(sa, out holder);
                return holder;
            }
        }

        public GoWrapper wrapper => sa.graph.displayObject as GoWrapper;

        public MeshRenderer meshRenderer => sa.GetComponent<MeshRenderer>();

        /// <summary>
        /// Plays name on the track with the loop setting the effect was made with; returns its
        /// length in seconds.
        /// </summary>
        public float setAnimation(string name)
        {
            return sa.setAnimation(name, sa.loop);
        }

        public float setAnimation(string name, bool loop, int track = 0, float delay = 0)
        {
            TrackEntry entry = sa.state.SetAnimation(track, name, loop);
            entry.Delay = delay;
            return entry.Animation.Duration;
        }

        /// <summary>
        /// Plays name once, then takes the graph off its parent (disposing it if asked); returns
        /// the length.
        /// </summary>
        public float runRemoveActionByAnimation(string name, bool dispose)
        {
            GGraph holder = sa.graph;
            float duration = sa.setAnimation(name, false);
            holder.CreateSequence(true).AppendInterval(duration).AppendCallback(() => holder.removeFromParent(dispose));
            return duration;
        }

        /// <summary>
        /// Plays name once, then hides the graph so it can be used again.
        /// </summary>
        public void runHideActionByAnimation(string name)
        {
            GGraph holder = sa.graph;
            float duration = sa.setAnimation(name, false);
            holder.CreateSequence(true).AppendInterval(duration).AppendCallback(() => holder.visible = false);
        }

        /// <summary>
        /// Plays the animations one after another; the last one loops.
        /// </summary>
        public void runSeriesAnimation(string[] names)
        {
            sa.state.SetAnimation(0, names[0], names.Length == 1);
            for (int i = 1; i < names.Length; i++)
            {
                sa.state.AddAnimation(0, names[i], i == names.Length - 1, 0);
            }
        }

        public Bone getBoneByName(string name)
        {
            return sa.skeleton.FindBone(name);
        }

        public Vector2 getBonePosition(GGraph holder, Bone bone)
        {
            return holder.TransformPoint(new Vector2(bone.WorldX, -bone.WorldY), holder.parent);
        }

        public void clearTracks()
        {
            sa.state.ClearTracks();
        }
    }
}
