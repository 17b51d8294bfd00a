/*
 * An animation layer that hands out pooled nodes for flying objects, income labels and effects,
 * then retires them once they finish. Each Create method takes a node from a GObjectPool by URL,
 * adds it to one of four child layers and configures it. All but CreateObjectNode also record the
 * node in an active list. A per-frame timer registered in Awake runs LocusUpdate, which frees
 * finished entries. Locus nodes and the objects they carry are returned to the pool here, while
 * income labels and effects stop themselves and are then dropped from their lists. OnDestroy
 * removes the timer and empties the lists and the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;

namespace CommonUI
{
    public class LocusAnimationNode : GComponent, IObjectPool
    {
        private List<ObjectLocusNode> _objectLocusNodes;
        private List<IncomeCountNode> _incomeCountNodes;
        private List<EffectPoolNode> _effectPoolNodes;

        /// <summary>
        /// A counter used for non-random locus names, increased on each sequential request.
        /// </summary>
        public int LocusIndex = 0;

        private GObjectPool _pool;

        public Controller status;
        public GComponent locusAnimationNode;
        public GComponent resourceAnimationNode;
        public GComponent oreAnimationNode;
        public GComponent oreEffectNode;
        public const string URL = "ui://qplaitbvnge3tah9";

        public static LocusAnimationNode CreateInstance()
        {
            return (LocusAnimationNode)UIPackage.CreateObject("CommonUI", "LocusAnimationNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            status = GetControllerAt(0);
            locusAnimationNode = (GComponent)GetChildAt(0);
            resourceAnimationNode = (GComponent)GetChildAt(1);
            oreAnimationNode = (GComponent)GetChildAt(2);
            oreEffectNode = (GComponent)GetChildAt(3);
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
            // Pooled objects are kept under this component's container transform.
            _pool = new GObjectPool(this.container.cachedTransform);
            this._objectLocusNodes = new List<ObjectLocusNode>();
            this._incomeCountNodes = new List<IncomeCountNode>();
            this._effectPoolNodes = new List<EffectPoolNode>();

            // LocusUpdate runs every frame from here until OnDestroy removes it.
            Timers.inst.AddUpdate(LocusUpdate);
        }

        private void OnDestroy()
        {
            Timers.inst.Remove(LocusUpdate);
            _objectLocusNodes.Clear();
            _incomeCountNodes.Clear();
            _effectPoolNodes.Clear();

            _pool.Clear();
        }

        public ObjectNode CreateObjectNode(Vector2 startPos, ObjectConfig objectData, bool pivotAsAnchor, float scale = 1.0f)
        {
            // Object nodes are not tracked in a list. They are released in LocusUpdate through the
            // locus node that carries them.
            ObjectNode node = GetFromPool("ui://qplaitbvnge3tahb") as ObjectNode;
            node.objectData = objectData;
            node.iconNode.url = objectData.FullUrl;
            node.iconNode.visible = true;
            this.resourceAnimationNode.AddChild(node);
            // When true, the pivot is centered and used as the anchor, so startPos places the
            // node's center. When false, both go to the top-left corner.
            if (pivotAsAnchor)
            {
                node.SetPivot(0.5f, 0.5f, true);
            }
            else
            {
                node.SetPivot(0f, 0f, false);
            }
            node.xy = startPos;
            node.scale = Vector2.one * scale;
            return node;
        }
        public ObjectLocusNode CreateObjectLocusNode(ObjectNode objectNode, Vector2 startPos, Vector2 endPos, bool random, string locusName = null)
        {
            ObjectLocusNode locus = GetFromPool("ui://qplaitbvnge3taha") as ObjectLocusNode;
            this.locusAnimationNode.AddChild(locus);
            locus.obj = objectNode;
            string actionName;
            if (random)
            {
                actionName = string.Format("locus{0}", IntConvert.toCCRandomIndex(9) + 1);
            }
            else
            {
                // The counter is increased before the modulo, so the first call gives "locus1",
                // the tenth gives "locus0", and then the names cycle.
                LocusIndex++;
                actionName = string.Format("locus{0}", LocusIndex % 10);
            }
            locus.Reload(startPos, endPos, actionName, locusName);
            _objectLocusNodes.Add(locus);
            return locus;
        }

        public IncomeCountNode CreateIncomeCountNode(ObjectKeyCount product, int index, Vector2 startPos, bool isAdd = true, float scale = 1.0f, int mantoId = 0)
        {
            IncomeCountNode node = GetFromPool(IncomeCountNode.URL) as IncomeCountNode;
            this.oreAnimationNode.AddChild(node);
            node.objectPool = this;
            node.position = startPos;
            node.isAdd = isAdd;

            node.Reload(product, index, scale, mantoId);

            _incomeCountNodes.Add(node);

            return node;
        }

        public EffectPoolNode CreateEffectPoolNode(Vector2 startPos, Vector2 size, float scale = 1.0f, bool changePivot = true)
        {
            EffectPoolNode effect = GetFromPool(EffectPoolNode.URL) as EffectPoolNode;
            this.oreEffectNode.AddChild(effect);
            effect.objectPool = this;
            // The effect is placed half the given height below startPos. For example, startPos
            // (100, 50) with size.y 40 gives (100, 70).
            effect.xy = startPos + new Vector2(0f, size.y / 2f);
            // The fileName setter builds the skeleton that the Reload call below plays.
            effect.fileName = "eft_ui_206";
            // Both branches set the pivot and scale explicitly, so a reused node does not keep the
            // previous caller's values.
            if (changePivot)
            {
                effect.SetPivot(0.5f, 0.5f);
                effect.SetScale(scale, scale);
            }
            else
            {
                effect.SetPivot(0f, 0f);
                effect.SetScale(1f, 1f);
            }
            effect.Reload("ui1");
            _effectPoolNodes.Add(effect);
            return effect;
        }

        private void LocusUpdate(object param = null)
        {
            for (int index = 0; index < this._objectLocusNodes.Count; index++)
            {
                ObjectLocusNode locus = _objectLocusNodes[index];
                // Unfinished loci are skipped. A finished locus carrying the gold resource also
                // calls PumpGoldResourceBar before it is released.
                if (!locus.isDone) { continue; }
                ObjectNode node = locus.obj;
                if (node.objectData.Type == "resource" && node.objectData.Key == "resourceGold")
                {
                    PumpGoldResourceBar();
                }
                this.resourceAnimationNode.RemoveChild(node);
                ReturnToPool(node);
                this.locusAnimationNode.RemoveChild(locus);
				ReturnToPool(locus);
                locus.Stop();
            }
            // Removal is done after the loop so the list is not changed while it is being indexed.
            this._objectLocusNodes.RemoveAll(x => x.isDone);

            for (int index = 0; index < this._incomeCountNodes.Count; index++)
            {
                IncomeCountNode node = _incomeCountNodes[index];
                if (node.isDone)
                {
                    node.Stop();
                }
            }
            // Stop clears objectPool, so this filter drops exactly the labels stopped above.
            this._incomeCountNodes.RemoveAll(x => x.objectPool == null);

            for (int index = 0; index < this._effectPoolNodes.Count; index++)
            {
                EffectPoolNode effect = _effectPoolNodes[index];
                if (effect.isDone)
                {
                    effect.Stop();
                }
            }
            this._effectPoolNodes.RemoveAll(x => x.objectPool == null);
        }
        public void PumpGoldResourceBar()
        {
        }
        public GObject GetFromPool(string url)
        {
            GObject obj = _pool.GetObject(url);
            // Pooled objects may be hidden from an earlier use, so visibility is restored on
            // checkout. Callers cast the result with as and use it without a null check.
            if (obj != null)
            {
                obj.visible = true;
            }
            return obj;
        }
        public void ReturnToPool(GObject obj)
        {
            _pool.ReturnObject(obj);
        }
    }
}
