/*
 * A pooled floating label that shows an amount gained or spent, with the item's icon. Reload
 * resets the node, then builds a tween sequence: a staggered delay, a scale pop, and a rise while
 * fading. It records the sequence's total duration. OnUpdate adds frame time until that duration
 * passes and then sets isDone. The owning pool polls isDone and calls Stop, which returns the node
 * and clears its pool reference.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using DG.Tweening;

namespace CommonUI
{
    public class IncomeCountNode : GComponent
    {
        public IObjectPool objectPool;
        public bool isAdd;
        public float delay { get { return _delay; } }
        public bool isDone = false;
        private float _delay, _currentDelay;
        public Controller status;
        public GLoader oreIcon;
        public GTextField countLabel;
        public const string URL = "ui://qplaitbvnge3tah7";

        public static IncomeCountNode CreateInstance()
        {
            return (IncomeCountNode)UIPackage.CreateObject("CommonUI", "IncomeCountNode");
        }
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            status = GetControllerAt(0);
            oreIcon = (GLoader)GetChildAt(0);
            countLabel = (GTextField)GetChildAt(1);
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
        }
        public float Reload(ObjectKeyCount product, int index, float scale, int mantoId = 0)
        {
            // Pooled nodes keep state from their last use, so the done flag, the alpha left by the
            // last fade, and the controller page are all reset here.
            isDone = false;
            this.alpha = 1;
            this.status.selectedPage = "get";
            ObjectConfig mObject = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(product.Key);
            oreIcon.icon = mObject.FullUrl;

            // The caller sets isAdd before calling Reload; it picks the sign shown in front of the
            // amount.
            string value = isAdd ? "+" + product.Count.toMPString() : "-" + product.Count.toMPString();
            this.countLabel.text = value;
            // The label stays hidden until the sequence's callback shows it, so staggered labels
            // do not appear before their turn.
            this.visible = false;

            var sequence = FairyGUIAction.CreateSequence(this);
            // The wait is 0.1 s plus half a second per index, so index 0 waits 0.1 s and index 2
            // waits 1.1 s.
            sequence.AppendInterval(0.1f).AppendInterval(index * 15 / 30f).AppendCallback(this.showCallBack());
            // The label pops to 1.1 times the target scale, then settles back to the target scale,
            // each step taking 0.1 s.
            sequence.Append(this.DoTweenScale(new Vector2(1.1f, 1.1f) * scale, 0.1f));
            sequence.Append(this.DoTweenScale(Vector2.one * scale, 0.1f));
            // It rises 200 units over 1.2 s, and Join runs the fade to 0 over the same span.
            sequence.Append(this.DoTweenMoveY(this.y - 200, 1.2f));
            sequence.Join(this.DoTweenFade(0, 1.2f).SetEase(Ease.InExpo));

            // For index 0 the total is 0.1 + 0 + 0.1 + 0.1 + 1.2 = 1.5 s, and OnUpdate marks the
            // label done after that.
            _delay = sequence.Duration();
            return _delay;
        }
        private TweenCallback showCallBack()
        {
            return () => visible = true;
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (isDone) { return; }

            _currentDelay += Time.deltaTime;
            if (_currentDelay >= _delay)
            {
                isDone = true;
            }
        }
        public void Stop()
        {
            // After Stop, objectPool is null, and the owner removes nodes in that state from its
            // active list.
            objectPool.ReturnToPool(this);
            _currentDelay = 0;
            objectPool = null;
            isDone = false;
            this.removeFromParent(false);
        }
    }
}
