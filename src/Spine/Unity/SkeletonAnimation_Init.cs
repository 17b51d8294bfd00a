using FairyGUI;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>
    /// Builds a Spine effect from the skeleton file Resources/Spine/&lt;name&gt; and shows it inside a
    /// FairyGUI GGraph through a GoWrapper; a holder graph gets its old effect replaced. The scale
    /// is the skeleton's, so bone positions come out in the graph's pixels.
    /// </summary>
    public static class SkeletonAnimation_Init
    {
        public static SkeletonAnimation getSkeletonAnimationGGraph(string name, float scale = 1, GGraph holder = null, bool loop = true)
        {
            SkeletonDataAsset asset = SkeletonDataAsset.CreateRuntimeInstance(Resources.Load<TextAsset>("Spine/" + name), scale);
            SkeletonAnimation sa = SkeletonAnimation.NewSkeletonAnimationGameObject(asset);
            sa.loop = loop;
            if (holder == null)
            {
                holder = new GGraph();
            }
            else
            {
                holder.NativeObjectDispose();
            }
            holder.SetNativeObject(new GoWrapper(sa.gameObject));
            sa.graph = holder;
            return sa;
        }
    }
}
