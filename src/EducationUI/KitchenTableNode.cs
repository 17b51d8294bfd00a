/*
 * Drives the animation and scale of a pot on a kitchen table through a small state machine kept in
 * the private potStatus property. The public pot methods only assign that property; its setter
 * plays the Spine animation and tween for the new state and zeroes the elapsed timer. A per-frame
 * callback registered in awake adds up elapsed time in the two timed states, Cook and CookReset,
 * and moves on to CookOver or Prepare once the wait stored in _delay has passed. CookOver is never
 * left standing, because its branch sets Prepare at once. awake runs from ConstructFromResource
 * and must come before any state change, since the setter uses _potSa.
 */
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using Spine.Unity;
using UnityEngine;

namespace EducationUI
{
    public class KitchenTableNode : GComponent
    {
        public Controller eventType;
        public GLoader iconNode;
        public GGraph potGraph;
        public const string URL = "ui://i5c3g3lsixbatadivq";

        private SkeletonAnimation _potSa;
        /// <summary>
        /// Wait in seconds for the current timed state, taken from the value that setAnimation
        /// returns in the Cook and CookReset branches and compared by potUpdate with the
        /// accumulated frame time.
        /// </summary>
        private float _delay = 0f;
        /// <summary>
        /// Seconds elapsed in the current state; every state change resets it to zero at the end of
        /// the setter.
        /// </summary>
        private float _currentDelay = 0f;
        private PotStatus _potStatus = PotStatus.Empty;
        private PotStatus potStatus
        {
            get => _potStatus;
            set
            {
                // Assigning the current state again returns here, so a repeated call does not
                // restart the animation or the timer.
                if (_potStatus == value)
                {
                    return;
                }

                // The previous state is kept so the CookOver branch can tell whether CookPrepare
                // enlarged the pot.
                var currentStatus = _potStatus;
                _potStatus = value;

                if (_potStatus == PotStatus.Prepare)
                {
                    // The idle clip depends on the food circle count: a count of 0 picks "empty2",
                    // any other count picks "full2".
                    _potSa.setAnimation(EducationNode.Instance.mainData.getFoodCircleCount() == 0 ? "empty2" : "full2");
                }
                else if (_potStatus == PotStatus.CookPrepare)
                {
                    // The pot grows to 1.2 over about 0.033 seconds (0.05 / 1.5).
                    TweenScale(Vector2.one * 1.2f, 0.05f / 1.5f);
                    _potSa.setAnimation(EducationNode.Instance.mainData.getFoodCircleCount() == 0 ? "empty1" : "full1");
                }
                else if (_potStatus == PotStatus.Cook)
                {
                    // The pot squashes to 0.9, then goes to 1.05, then settles at 1. Each step
                    // takes 0.1 seconds, 0.3 seconds in all.
                    var seq = this.CreateSequence();
                    seq.Append(this.DoTweenScale(Vector2.one * 0.9f, 0.1f));
                    seq.Append(this.DoTweenScale(Vector2.one * 1.05f, 0.1f));
                    seq.Append(this.DoTweenScale(Vector2.one * 1f, 0.1f));
                    // The clip is played once. Its return value becomes the wait that potUpdate
                    // counts before it moves to CookOver.
                    _delay = _potSa.setAnimation("full2", false);
                }
                else if (_potStatus == PotStatus.CookOver)
                {
                    // Only CookPrepare leaves the pot enlarged, so only that case tweens back;
                    // from any other state the scale is set straight to 1.
                    if (currentStatus == PotStatus.CookPrepare)
                    {
                        TweenScale(Vector2.one, 0.05f / 1.5f);
                    }
                    else
                    {
                        scale = Vector2.one;
                    }
                    
                    // The Prepare state is set through the property so the idle clip plays. The
                    // inner call zeroes _currentDelay, and the outer call zeroes it again after it
                    // returns.
                    potStatus = PotStatus.Prepare;
                    
                }
                else if (_potStatus == PotStatus.CookReset)
                {
                    _delay = _potSa.setAnimation("full3", false);
                }

                _currentDelay = 0f;
            }
        }
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            awake();
        }

        public override void Dispose()
        {
            onGObjectDestroy();

            base.Dispose();
        }

        private void awake()
        {
            _potSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_413", 2, potGraph);
            // The per-frame callback is removed again in onGObjectDestroy, which Dispose calls, so
            // it does not keep running after the component is gone.
            Timers.inst.AddUpdate(potUpdate);
        }

        private void onGObjectDestroy()
        {
            Timers.inst.Remove(potUpdate);
        }

        private void potUpdate(object param = null)
        {
            var dt = Time.deltaTime;

            if (_potStatus == PotStatus.Cook)
            {
                _currentDelay += dt;

                // For example, with _delay at 1.2 and 60 frames a second, about 72 frames after
                // potCook the pot moves to CookOver and from there to Prepare.
                if (_currentDelay >= _delay)
                {
                    potStatus = PotStatus.CookOver;
                }
            }
            else if (_potStatus == PotStatus.CookReset)
            {
                _currentDelay += dt;

                if (_currentDelay >= _delay)
                {
                    potStatus = PotStatus.Prepare;
                }
            }
        }
        
        public void potPrepare()
        {
            potStatus = PotStatus.Prepare;
        }

        public void potCookPrepare()
        {
            potStatus = PotStatus.CookPrepare;
        }

        public void potCook()
        {
            potStatus = PotStatus.Cook;
        }

        public void potCookOver()
        {
            potStatus = PotStatus.CookOver;
        }

        public void potCookReset()
        {
            // A reset is only accepted while the pot is idle in Prepare; calls in any other state
            // are ignored.
            if (_potStatus != PotStatus.Prepare)
            {
                return;
            }

            potStatus = PotStatus.CookReset;
        }

        public void potReset()
        {
            if (_potStatus != PotStatus.Prepare)
            {
                return;
            }
            
            // The idle clip is replayed without going through the setter, because setting Prepare
            // again would return early. This lets the empty or full choice follow a changed food
            // count.
            _potSa.setAnimation(EducationNode.Instance.mainData.getFoodCircleCount() == 0 ? "empty2" : "full2");
        }

        public static KitchenTableNode CreateInstance()
        {
            return (KitchenTableNode)UIPackage.CreateObject("EducationUI", "KitchenTableNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Children are bound by index, so these casts depend on the child order in the layout.
            eventType = GetControllerAt(0);
            iconNode = (GLoader)GetChildAt(0);
            potGraph = (GGraph)GetChildAt(1);
        }
    }
}
