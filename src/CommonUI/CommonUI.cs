/*
 * Defines FairyGUI components for reward cells and for objects that fly along a path, each created
 * from the CommonUI package by CreateInstance and bound to its children by index in
 * ConstructFromXML. ObjectLocusNode plays a Spine path animation that is rotated and scaled to
 * span two points. Each frame it moves an attached ObjectNode onto the animation's tracking bone
 * until the returned delay runs out. The three reward cell types take an ObjectKeyCount, look up
 * its ObjectConfig by key, and pick controller pages and label texts from the config's Type
 * string.
 */
using UnityEngine;

namespace CommonUI
{
    public class ObjectLocusNode : FairyGUI.GComponent
    {
        /// <summary>
        /// Unscaled length of the Spine path; Reload scales the node by the wanted distance over
        /// this, so points 900 apart give a scale of 0.5.
        /// </summary>
        const float distance = 1800f;

	    /// <summary>
	    /// Component that OnUpdate moves along the path; it must be set before the node updates
	    /// while isDone is false.
	    /// </summary>
	    public ObjectNode obj;
        /// <summary>
        /// Set by OnUpdate once the elapsed time reaches the delay; while it is true, OnUpdate no
        /// longer moves obj.
        /// </summary>
        public bool isDone = false;

        private Spine.Unity.SkeletonAnimation _locusSa;
        /// <summary>
        /// Total flight time in seconds computed by Reload; _currentDelay counts up toward it frame
        /// by frame.
        /// </summary>
        private float _delay = 0f;
        private float _currentDelay = 0f;
        /// <summary>
        /// Bone whose world position obj follows each frame.
        /// </summary>
        private Spine.Bone _locusBone;
        public FairyGUI.GGraph graph;

        public const string URL = "ui://qplaitbvnge3taha";

        public float delay
        {
            get{ return _delay; }
        }

        public override void ConstructFromResource ()
        {
            base.ConstructFromResource ();
            // Awake draws into graph, which base construction binds through ConstructFromXML, so
            // it must run after the base call.
            Awake ();
        }

        void Awake ()
        {
            _locusSa = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph ("locus1", 1, graph, false);
            _locusBone = _locusSa.Skeleton.FindBone ("locus1");
        }

        public override void Dispose ()
        {
            // Releases the graph's native object before the base component is torn down.
            OnDestroy ();
            base.Dispose ();
        }

        void OnDestroy ()
        {
            FairyGUI.FairyGUIConvert.NativeObjectDispose (graph);
            graph = null;
        }

        /// <summary>
        /// Returns the seconds the flight lasts, so a caller can wait that long for completion. A
        /// null locusName plays the default skeleton, but the tracked bone is looked up as "locus1"
        /// whatever skeleton is loaded.
        /// </summary>
        public float Reload(Vector2 startPos, Vector2 endPos, string animationName, string locusName = null){
            if(locusName == null){
                locusName = "locus1";
            }
            // Rebuilds the skeleton in graph and resets both counters, so one node can be reused
            // for several flights.
            _locusSa = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph(locusName ,1, graph, false);
            _locusBone = _locusSa.Skeleton.FindBone("locus1");
            _currentDelay = 0;
            isDone = false;

            Vector2 diff = endPos - startPos;
            // The angle from up is 0 to 180 and the sign of x picks the side: diff (100,0) gives
            // 90 and rotation 90, (-100,0) gives rotation -90, and (0,-100) gives 180 and rotation
            // 0.
            float angle = Vector2.Angle(diff, Vector2.up);
            if(diff.x > 0){
                rotation = 180- angle;
            }else{
                rotation = -(180- angle);
            }

            // This local hides the class constant, hence the qualified ObjectLocusNode.distance on
            // the next line.
            float distance = Vector2.Distance(startPos, endPos);

            this.SetScale(distance / ObjectLocusNode.distance, distance / ObjectLocusNode.distance);
            xy = startPos;
            _delay = _locusSa.setAnimation(animationName, false);
            // Adds two frames at the current frame time to the value setAnimation returns, e.g.
            // 1.0 plus 2 × 0.016 gives 1.032.
            _delay += Time.deltaTime * 2;
            return _delay;
        }

        protected override void OnUpdate ()
        {
            base.OnUpdate();
            if(isDone){
                return;
            }

            // Bone coordinates are in skeleton space, so they are converted to world space and
            // then into the node space given by obj before obj is placed.
            Vector3 localPosition = new Vector3(_locusBone.WorldX, _locusBone.WorldY);
            localPosition = GameObjectConvert.convertToWorldSpace(_locusSa, localPosition);
            localPosition = FairyGUI.FairyGUIConvert.convertToNodeSpace(obj, localPosition);
            obj.xy = localPosition;
            // Time is added after the move, so the last frame still places obj before isDone is
            // set.
            _currentDelay += Time.deltaTime;
            if(_currentDelay >= _delay){
                isDone = true;
            }
        }

        /// <summary>
        /// Detaches the moved component and rewinds the timer; the skeleton and _delay are left as
        /// they are.
        /// </summary>
        public void Stop(){
            _currentDelay = 0;
            obj = null;
            isDone = false;
        }

        public static ObjectLocusNode CreateInstance()
        {
            return (ObjectLocusNode)FairyGUI.UIPackage.CreateObject("CommonUI", "ObjectLocusNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            // Child 0 of the package layout must be the graph that hosts the Spine skeleton.
            graph = (FairyGUI.GGraph)GetChildAt(0);
        }
    }

    /// <summary>
    /// Holds an icon loader and the ObjectConfig it shows; this class never assigns objectData
    /// itself.
    /// </summary>
    public class ObjectNode : FairyGUI.GComponent
    {
        public ObjectConfig objectData { get; set; } = null;
        public FairyGUI.GLoader iconNode;

        public const string URL = "ui://qplaitbvnge3tahb";

        public override void ConstructFromResource ()
        {
            base.ConstructFromResource ();
            Awake ();
        }

        public override void Dispose ()
        {
            OnDestroy ();
            base.Dispose ();
        }

        void Awake ()
        {
        }

        void OnDestroy ()
        {
        }

        public static ObjectNode CreateInstance()
        {
            return (ObjectNode)FairyGUI.UIPackage.CreateObject("CommonUI", "ObjectNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            iconNode = (FairyGUI.GLoader)GetChildAt(0);
        }
    }

    public class RewardCellNode : FairyGUI.GComponent
    {
        private ObjectKeyCount _objectKeyCount;
        public FairyGUI.Controller status;
        public FairyGUI.GLoader bg;
        public FairyGUI.GTextField countLabel;
        public FairyGUI.GLoader iconNode;
        public FairyGUI.GTextField timePropCountLabel;

        public const string URL = "ui://qplaitbvpeuve";

        public override void ConstructFromResource ()
        {
            base.ConstructFromResource ();
            Awake ();
        }

        public override void Dispose ()
        {
            OnDestroy ();
            base.Dispose ();
        }

        void Awake ()
        {
        }

        void OnDestroy ()
        {
        }

        /// <summary>
        /// Config types other than resource and timeProp only get the "+N" count, and the status
        /// page stays as it was.
        /// </summary>
        public void reloadData(ObjectKeyCount objKeyCount)
        {
            _objectKeyCount = objKeyCount;
            this.countLabel.text = string.Format("+{0}", _objectKeyCount.Count);
            ObjectConfig config = ObjectDataHandler.Instance.GetObjectConfig(_objectKeyCount.Key);
            // Key "resourceGem" selects the gem page; every other resource key falls back to gold.
            if(config.Type == "resource") {
                if(_objectKeyCount.Key  == "resourceGem"){
                    status.selectedPage = "gem";
                }else{
                    status.selectedPage = "gold";
                }
            } else if(config.Type == "timeProp"){
                status.selectedPage = "timeProp";
                // Reads the time prop's "main" config by the config's Fid and the food output from
                // the shared education data, so EducationNode.Instance must exist.
                TimePropConfig timePropConfig = EducationUI.EducationNode.Instance.mainData.getTimePropConfig(config.Fid, "main");
                double foodOutput = EducationUI.EducationNode.Instance.mainData.getTimePropFoodOutput();
                // Total food the prop yields: its time multiplied by the output rate.
                var sum = timePropConfig.Time * foodOutput;
                
				iconNode.url = config.FullUrl;
                // Overwrites the "+N" text with the duration in hours, e.g. Time 7200 shows 2
                // followed by the hour unit.
                countLabel.text = (timePropConfig.Time / 3600f).ToString() + LocalizableDataHandler.Instance.TimeUnitH;
                timePropCountLabel.text = ObjectConvert.toMPString(sum);
            }
        }

        public static RewardCellNode CreateInstance()
        {
            return (RewardCellNode)FairyGUI.UIPackage.CreateObject("CommonUI", "RewardCellNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            status = GetControllerAt(0);
            bg = (FairyGUI.GLoader)GetChildAt(0);
            countLabel = (FairyGUI.GTextField)GetChildAt(1);
            iconNode = (FairyGUI.GLoader)GetChildAt(2);
            timePropCountLabel = (FairyGUI.GTextField)GetChildAt(3);
        }
    }

    public class RewardCellSpeedNode : FairyGUI.GComponent
    {
        private ObjectKeyCount _objectKeyCount;
        public FairyGUI.GImage bg2;
        public SpeedUpPropNode2 propDescIcon;
        public FairyGUI.GTextField countLabel;

        public const string URL = "ui://qplaitbvormotadiy3";

        public void reloadData(ObjectKeyCount objKeyCount)
        {
            _objectKeyCount = objKeyCount;
            // Count is shown as seconds, e.g. 30 becomes 30 followed by the second unit, with no
            // plus sign.
            this.countLabel.text = string.Format("{0}{1}", _objectKeyCount.Count, LocalizableDataHandler.Instance.TimeUnitS);
        }

        public static RewardCellSpeedNode CreateInstance()
        {
            return (RewardCellSpeedNode)FairyGUI.UIPackage.CreateObject("CommonUI", "RewardCellSpeedNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            bg2 = (FairyGUI.GImage)GetChildAt(0);
            // Child 1 is not bound; children 2 and 3 must be the prop icon and the count label.
            propDescIcon = (SpeedUpPropNode2)GetChildAt(2);
            countLabel = (FairyGUI.GTextField)GetChildAt(3);
        }
    }

    public class RewardCellGoldPlateNode : FairyGUI.GComponent
    {
        private ObjectKeyCount _objectKeyCount;
        public LevelRewardNode cellNode;

        public const string URL = "ui://qplaitbvormotadiy4";

        public void reloadData(ObjectKeyCount objKeyCount)
        {
            _objectKeyCount = objKeyCount;
            ObjectConfig config = ObjectDataHandler.Instance.GetObjectConfig(_objectKeyCount.Key);
            // Only "food" and "multipleGold" configs change the cell; other types leave cellNode
            // untouched.
            if(config.Type == "food"){
                cellNode.iconStatus.selectedPage = "goldPlate";
                cellNode.modifiedTitleStatus.selectedIndex = 1;
                cellNode.countLabel.text = string.Format("+{0}", _objectKeyCount.Count);
                cellNode.titleLabel.text = Common.LocalizedStringForKey("gold Plate", true);
            }else if(config.Type == "multipleGold"){
                cellNode.iconStatus.selectedPage = "money";
                cellNode.modifiedTitleStatus.selectedIndex = 1;

                // The multiplier comes from the config's Fid, while the item count appears as
                // seconds inside the colored title.
                cellNode.countLabel.text = string.Format(Common.LocalizedStringForKey("x{0}", true), config.Fid);
                cellNode.titleLabel.text = string.Format(Common.LocalizedStringForKey("[color=#E44869]{0}[/color] Promotion", true), string.Format("{0}{1}", _objectKeyCount.Count, ConfigHandler<LocalizableDataHandler>.Instance.TimeUnitS));
            }
        }

        public static RewardCellGoldPlateNode CreateInstance()
        {
            return (RewardCellGoldPlateNode)FairyGUI.UIPackage.CreateObject("CommonUI", "RewardCellGoldPlateNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            cellNode = (LevelRewardNode)GetChildAt(0);
        }
    }
}
