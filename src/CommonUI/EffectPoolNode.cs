/*
 * A pooled wrapper around a one-shot Spine effect. Setting fileName builds the skeleton inside the
 * graph child. Reload plays a named animation and keeps the length that setAnimation returns.
 * OnUpdate adds frame time until that length is reached and then sets isDone. The owning pool
 * polls isDone and calls Stop, which returns the node, resets its timer and pool reference, and
 * detaches it.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using Spine.Unity;

namespace CommonUI
{
    public class EffectPoolNode : GComponent
    {
        public IObjectPool objectPool;
        public bool isDone = false;
        public float delay { get { return _delay; } }
        public string fileName
        {
            // This must be set before Reload, which uses the skeleton created here. Each set
            // builds a new skeleton in graph.
            set
            {
                _fileName = value;
                _sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(_fileName, 2, this.graph);
            }
        }
        public string _fileName;
        private SkeletonAnimation _sa;
        private float _delay, _currentDelay;
        public GGraph graph;
        public const string URL = "ui://qplaitbvnge3tah8";

        public static EffectPoolNode CreateInstance()
        {
            return (EffectPoolNode)UIPackage.CreateObject("CommonUI", "EffectPoolNode");
        }
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            graph = (GGraph)GetChildAt(0);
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
        private void Awake()
        {
        }
        private void OnDestroy()
        {
            graph.NativeObjectDispose();
            graph = null;
        }
        public float Reload(string animationName)
        {
            isDone = false;
            // The animation plays once without looping. Its returned length becomes the threshold
            // that OnUpdate counts toward.
            _delay = _sa.setAnimation(animationName, false, 0, 0);
            return _delay;

        }
        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (isDone) { return; }

            // _currentDelay is reset only in Stop, so each checkout from the pool times from zero.
            _currentDelay += Time.deltaTime;
            if (_currentDelay >= _delay)
            {
                isDone = true;
            }
        }
        public void Stop()
        {
            // Stop leaves objectPool null, which is what the owner's list filter checks when it
            // removes stopped effects.
            objectPool.ReturnToPool(this);
            _currentDelay = 0;
            objectPool = null;
            isDone = false;
            this.removeFromParent(false);
        }
    }

}
