/*
 * Runs the startup sequence as a per-frame state machine. Each LoadingStep is started once and
 * finishes by calling StepComplete; the next update then moves to the following enum value. Awake,
 * called from ConstructFromResource, registers the update, the pause handler and the login-end
 * handler, and Dispose removes all three through onGObjectDestroy. A step can finish right away,
 * after the CorReloadConfig coroutine, after the login event, or once the guide alert is answered.
 * The order of the LoadingStep values therefore sets the order of the startup work, which ends
 * with loading the game scene.
 */
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using GameLib;
using CommonUI;
using GameSDK;
using GamePurchasing;

namespace LoadingUI
{
    public class LoadingNode : GComponent
    {
        /// <summary>
        /// _loadingStep and _loadingStatus together form the machine's state, and Update reads both
        /// every frame.
        /// </summary>
        private LoadingStep _loadingStep;
        protected LoadingStep LoadingStep { get =>  _loadingStep; set => _loadingStep = value; }

        private LoadingStepStatus _loadingStatus;
        protected LoadingStepStatus LoadingStatus { get => _loadingStatus; set => _loadingStatus = value; }

        public const string URL = "ui://qzw832sig7oo0";
        public const string DeleteVersionCode = "0.0.0";
        public const string hasAgreePrivacyPolicyKey = "hasAgreePrivacyPolicy";

        public GLoader bg;
        public GTextField versionLabel;
        public GTextField userIdLabel;
        public GGroup idGroup;
        public GRichTextField loadingLabel1;
        public GTextField loadingLabel2;
        public Transition showInAni;
        public Transition loadingAni;

        public LoadingNode()
        {
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            this.Awake();
        }

        public override void Dispose()
        {
            this.onGObjectDestroy();
            base.Dispose();
        }

        private void Awake()
        {
            Common.PropertyTestLog("Profile LoadingNode Awake ");

            LoadingStatus = LoadingStepStatus.LoadingStepBegin;
            this.LoadingStep = LoadingStep.StepNone;
            Timers.inst.AddUpdate(this.Update);
            Global.Instance.OnPause += this.OnApplicationPause;

            DataHandler<UserBaseDataHandler>.Instance.LoginEndEvent += this.LoginEndEvent;
        }

        private void LoginEndEvent()
        {
            // Ignores login-end events that arrive outside the login step, so they cannot complete
            // some other step.
            if ( _loadingStep == LoadingStep.StepLogin )
            {
                StepComplete();
            }
        }

        private void onGObjectDestroy()
        {
            // Removes the same three hooks that Awake added, before base.Dispose runs.
            DataHandler<UserBaseDataHandler>.Instance.LoginEndEvent -= this.LoginEndEvent;
            Timers.inst.Remove(this.Update);
            Global.Instance.OnPause -= this.OnApplicationPause;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }
        // 新手引导
        private void CheckGuide()
        {
            // When guide skipping is not allowed, the step completes at once without any prompt.
            if (!CommonConfig.canSkipGuide)
            {
                this.StepComplete();
                return;
            }

            // 为方便开发测试, 在测试服直接跳过引导
            bool skipGuide = Common.BoolFromUserDefaults("SkipGuide");
            // Both alert answers store SkipGuide, so the prompt shows only while that stored flag
            // is unset. Only the first answer also marks every guide complete. The step stays
            // waiting until one of the answers is chosen.
            if ( !DataHandler<GuideDataHandler>.Instance.CheckAllGuideComplete() && !skipGuide)
            {
                var alert = new SimpleAlertWindow( "测试跳过引导", "是否要跳过所有引导!",
                    () => {
                        Common.SetBoolToUserDefaults(true, "SkipGuide");
                        DataHandler<GuideDataHandler>.Instance.TestCompleteAllGuide();
                        this.StepComplete();
                    },
                    () => {
                        Common.SetBoolToUserDefaults(true, "SkipGuide");
                        this.StepComplete();
                    }
                );
                PopupManager.Instance.ShowWindow(alert);
            }
            else
            {
                this.StepComplete();
            }
        }
        // 检查好友
        private void CheckFacebookFriends()
        {
            this.StepComplete();
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // Only the pausing side of the event re-enables touch on this node; resuming changes
            // nothing.
            if (pauseStatus)
            {
                this.touchable = true;
                Common.Log("激活按钮");
            }
        }

        private void StepComplete()
        {
            // Marking the step complete lets the next Update advance. On every completion, a
            // non-empty stored userHashId is also copied to the label.
            this.LoadingStatus = LoadingStepStatus.LoadingStepComplete;
            if (Common.StringFromUserDefaults("userHashId") != string.Empty)
            {
                this.userIdLabel.text = Common.StringFromUserDefaults("userHashId");
            }
        }

        private void StepIn()
        {
            this.LoadingStatus = LoadingStepStatus.LoadingStepBegin;
            // Advances by one integer value of LoadingStep. A value with no case in DoLoadingStep
            // does nothing and leaves the machine waiting.
            this.LoadingStep = (LoadingStep)( (int)this._loadingStep + 1 );
        }

        private void DoLoadingStep()
        {
            Common.PropertyTestLog("Profile LoadingNode DoLoadingStep step: " + _loadingStep.ToString());
            switch (_loadingStep)
            {
                // StepNone and StepInitScene do no work and complete at once. StepFinish and
                // StepReplaceScene never call StepComplete, so the machine stays waiting once it
                // reaches them.
                case LoadingStep.StepNone:
                    StepComplete();
                    break;
                case LoadingStep.StepInitSDK:
                    InitSDK();
                    break;
                case LoadingStep.StepLoadInitAsset:
                    LoadInitAsset();
                    break;
                case LoadingStep.StepShowLabel:
                    ShowLabel();
                    break;
                case LoadingStep.StepCheckLocalData:
                    CheckLocalData();
                    break;
                case LoadingStep.StepLogin:
                    UserLogin();
                    break;
                case LoadingStep.StepCheckGuide:
                    CheckGuide();
                    break;
                case LoadingStep.StepCheckFacebookFriends:
                    CheckFacebookFriends();
                    break;
                case LoadingStep.StepInitScene:
                    StepComplete();
                    break;
                case LoadingStep.StepReplaceScene:
                    ReplaceGameScene();
                    break;
                case LoadingStep.StepFinish:
                    break;
            }
        }
        //---------------------------
        // 调用iphoneX 防呆
        // 添加全屏背景
        //---------------------------
        private void InitSDK()
        {
            // The order of these calls matters: InitStatSDK is called here, and CorReloadConfig
            // later waits for ChannelManager.isStatSDKStarted. SettingManager.Awake runs before
            // its Start, with the prefab instantiated between them.
            CommonConfig.InitServerUrl();
            
            Common.PropertyTestLog("Profile InitSDK");
            // 删除无用的东西
            Resources.UnloadUnusedAssets();
                        
            Common.PropertyTestLog("Profile UnloadUnusedAssets ");
            SettingManager.Instance.Awake();
           
            Common.PropertyTestLog("Profile SettingManager Awake");
            
            GameSDK.ChannelManager.Instance.InitStatSDK();
            
            Common.PropertyTestLog("Profile ChannelManager InitStatSDK ");
            
            // Loads the Transform from TrashManObject.prefab and instantiates it; the TrashMan
            // component fetched from it is only logged.
            var transform = FileUtils.Instance.LoadFromFile<Transform>("TrashManObject.prefab");
            GameObject obj = GameObject.Instantiate(transform).gameObject;
            var trashMan = obj.GetComponent<TrashMan>();

            Common.PropertyTestLog("Profile trashMan " + trashMan);

            SettingManager.Instance.Start();
            Common.PropertyTestLog("Profile SettingManager Start ");
            // 背景全屏拉伸
            Global.Instance.SetFullScreenSaScale();
            // 添加适合iphonex 的蒙层
            Global.Instance.adapterIPhoneX();


            this.StepComplete();
        }

        private void LoadInitAsset()
        {
            // 加载进度条资源包
            SettingManager.Instance.AddCommonPackage();
            // 加载菊花资源
            Global.Instance.CreateNetworkLoadingNode();
            Common.PropertyTestLog("Profile LoadingController CreateNetworkLoadingNode ");
            // 加载动画资源
            Global.Instance.CreateLocusAnimationNode();
            Common.PropertyTestLog("Profile LoadingController CreatLocusAnimationNode ");
            StepComplete();
        }

        private void ShowLabel()
        {
            versionLabel.text = string.Format("v{0}", Application.version);

            loadingLabel1.text = Common.LocalizedStringForKey("The restaurant is getting ready", true);
            loadingLabel2.visible = true;

            this.changeTipsLabel();
            Common.PropertyTestLog("Profile LoadingNode changeTipsLabel ");

            StepComplete();
        }

        private void CheckLocalData()
        {
            // This step completes from inside the coroutine, not here.
            CoroutineUtils.Instance.StartCoroutine(this.CorReloadConfig());
        }

        protected IEnumerator CorReloadConfig()
        {
            ConfigHandler<ModuleManager>.Instance.LoadConfig();
            // Polls once per frame until the module list has loaded.
            while (!ConfigHandler<ModuleManager>.Instance.configLoaded)
            {
                yield return null;
            }

            var configHandlers = ConfigHandler<ModuleManager>.Instance.moduleConfigs.getValuesList();
            var count = configHandlers.Count;
            var index = 0;
            // Module configs load one at a time: each one's LoadConfig must reach configLoaded
            // before the next starts. A config that never loads keeps this step waiting.
            while (index < count)
            {
                var item = configHandlers[index];
                index += 1;
                Debug.Log("item loadConfig: " + item);
                item.LoadConfig();
                while (!item.configLoaded)
                {
                    yield return null;
                }
            }

            // The step finishes only after the stat SDK also reports that it has started.
            while ( !ChannelManager.isStatSDKStarted )
            {
                yield return null;
            }

            StepComplete();
        }

        private void UserLogin()
        {
            // Completion comes later through LoginEndEvent, not from this method.
            DataHandler<UserBaseDataHandler>.Instance.LoginStart();
            IAPManager.InitIap();
        }

        private void ReplaceGameScene()
        {
            // The status stays waiting, so no further step runs after the scene change is
            // requested.
            Global.Instance.LoadNewScene(SceneName.Game);
        }

        /**
         * 更新
         */
        private void Update(object param)
        {
            // A step takes at least two frames: one to start it and one to advance. Waiting is set
            // before DoLoadingStep, so a step that calls StepComplete at once is not overwritten
            // back to Waiting.
            if (this._loadingStatus == LoadingStepStatus.LoadingStepComplete)
            {
                this.StepIn();
            }
            else if (this._loadingStatus == LoadingStepStatus.LoadingStepBegin)
            {
                this.LoadingStatus = LoadingStepStatus.LoadingStepWaiting;
                this.DoLoadingStep();
            }
        }

        private void changeTipsLabel()
        {
        }

        public static LoadingNode CreateInstance()
        {
            return (LoadingNode)UIPackage.CreateObject("LoadingUI", "LoadingNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // These indexes follow the component's child and transition order.
            this.bg = (GLoader)this.GetChildAt(0);
            this.versionLabel = (GTextField)this.GetChildAt(1);
            this.userIdLabel = (GTextField)this.GetChildAt(2);
            this.idGroup = (GGroup)this.GetChildAt(3);
            this.loadingLabel1 = (GRichTextField)this.GetChildAt(4);
            this.loadingLabel2 = (GTextField)this.GetChildAt(5);
            this.showInAni = this.GetTransitionAt(0);
            this.loadingAni = this.GetTransitionAt(1);
        }
    }
}
