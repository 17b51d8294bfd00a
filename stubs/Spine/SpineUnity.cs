// Stand-in for spine-unity (Spine.Unity): the skeleton asset read from a TextAsset, and the
// SkeletonAnimation component whose AnimationState advances each frame on the engine clock. Like the
// game's own copy of the runtime, SkeletonAnimation carries the FairyGUI graph that shows it (graph,
// wrapper) and its MeshRenderer.
using FairyGUI;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : Object
    {
        public TextAsset skeletonJSON;
        public float scale = 0.01f;
        SkeletonData data;

        public static SkeletonDataAsset CreateRuntimeInstance(TextAsset skeletonDataFile, float scale = 0.01f)
            => new SkeletonDataAsset { skeletonJSON = skeletonDataFile, scale = scale, name = skeletonDataFile?.name };

        public SkeletonData GetSkeletonData(bool quiet) => data ??= SkeletonData.FromJson(skeletonJSON?.text, scale);
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public Skeleton skeleton;
        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }
        public bool valid => skeleton != null;

        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite || skeletonDataAsset == null) return;
            skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public AnimationState state;
        public bool loop;
        public GGraph graph;
        public GoWrapper wrapper => graph.displayObject as GoWrapper;
        public MeshRenderer meshRenderer => GetComponent<MeshRenderer>();
        public AnimationState AnimationState { get { Initialize(false); return state; } }

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite || skeletonDataAsset == null) return;
            base.Initialize(overwrite);
            state = new AnimationState(skeleton.Data);
        }

        void Awake() => Initialize(false);

        /// <summary>
        /// Only the animation state advances each frame here, with no timeScale and no skeleton
        /// pose or mesh update. spine-unity applies the state to the skeleton and rebuilds the
        /// mesh.
        /// </summary>
        void Update() => state?.Update(Time.deltaTime);

        public static SkeletonAnimation AddToGameObject(GameObject gameObject, SkeletonDataAsset skeletonDataAsset)
        {
            if (gameObject.GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
            var sa = gameObject.AddComponent<SkeletonAnimation>();
            sa.skeletonDataAsset = skeletonDataAsset;
            sa.Initialize(false);
            return sa;
        }

        public static SkeletonAnimation NewSkeletonAnimationGameObject(SkeletonDataAsset skeletonDataAsset)
            => AddToGameObject(new GameObject("New Spine GameObject"), skeletonDataAsset);
    }
}
