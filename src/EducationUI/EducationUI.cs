/*
 * Lays out and configures the education screen's root components. EducationAdapterNode takes the
 * GRoot size and fits its single EducationMainNode child inside the safe area on iPhone X screens.
 * EducationMainNode points its EducationNode back at itself and switches the nested eventType
 * controllers to the current scene name or to the active-event flag. Both run ReloadView from
 * Awake after base construction has bound their children, and ReloadView is public so it can be
 * run again.
 */
using UnityEngine;

namespace EducationUI
{
    public class EducationAdapterNode : FairyGUI.GComponent
    {
        public EducationMainNode adaoterNode;

        public const string URL = "ui://i5c3g3ls7xqrtadiwy";

        public override void ConstructFromResource ()
        {
            base.ConstructFromResource ();
            Awake ();
        }

        public override void Dispose ()
        {
            base.Dispose ();
        }

        void Awake ()
        {
            ReloadView();
        }

        public void ReloadView()
        {
            Vector2 GRootWH = Global.Instance.GRootWH;
            // On iPhone X the inner node loses the top and bottom inset heights and moves down by
            // the top inset; a root 2000 tall with insets 100 and 50 gives an inner node 1850 tall
            // at y 100.
            if(Global.Instance.isIPhoneX){
                this.size = GRootWH;
                adaoterNode.SetSize(GRootWH.x, GRootWH.y - ScreenParams.IphoneXTopHeight - ScreenParams.IphoneXBottomHeight);
                adaoterNode.xy = new Vector2(0, ScreenParams.IphoneXTopHeight);
            }else{
                // Elsewhere the inner node matches the root exactly, placed at the origin.
                this.size = GRootWH;
                adaoterNode.size = GRootWH;
                adaoterNode.xy = new Vector2(0, 0);
            }
        }

        public static EducationAdapterNode CreateInstance()
        {
            return (EducationAdapterNode)FairyGUI.UIPackage.CreateObject("EducationUI", "EducationAdapterNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            adaoterNode = (EducationMainNode)GetChildAt(0);
        }
    }

    public class EducationMainNode : FairyGUI.GComponent
    {
        public FairyGUI.Controller aniStatus;
        public EducationBgNode mantoBg;
        public EducationNode mainNode;
        public FairyGUI.GComponent entranceBgNode;
        public FairyGUI.Transition showInAni;

        public const string URL = "ui://i5c3g3lsgt91tadiu9";

        public override void ConstructFromResource ()
        {
            base.ConstructFromResource ();
            Awake ();
        }

        public override void Dispose ()
        {
            base.Dispose ();
        }

        void Awake ()
        {
            ReloadView();
        }

        public void ReloadView()
        {
            mainNode.parentMainNode = this;
            // Each of these eventType controllers is selected by page name, so each must have a
            // page named after the current scene.
            mantoBg.eventType.selectedPage = SingletonData<SettingManager>.Instance.currentSceneName;
            mainNode.tableNode.eventType.selectedPage = SingletonData<SettingManager>.Instance.currentSceneName;
            mainNode.tableNode.startNode.eventType.selectedPage = SingletonData<SettingManager>.Instance.currentSceneName;
            mainNode.tableNode.startNode.kitchenTableNode.eventType.selectedPage = SingletonData<SettingManager>.Instance.currentSceneName;
            mainNode.tableNode.endNode.eventType.selectedPage = SingletonData<SettingManager>.Instance.currentSceneName;
            mainNode.tableNode.cuttingBoardNode.eventType.selectedPage = SingletonData<SettingManager>.Instance.currentSceneName;
            // These two controllers use an index instead of a name: 1 while the current event data
            // reports an active event, 0 otherwise.
            mainNode.userLevelNode.eventType.selectedIndex = EducationNode.Instance.mainData.currentEventData.isEvent ? 1 : 0;
            mainNode.userLevelNode.userBoardNode.eventType.selectedPage = SingletonData<SettingManager>.Instance.currentSceneName;
            mainNode.eventType.selectedIndex = EducationNode.Instance.mainData.currentEventData.isEvent ? 1 : 0;
        }

        public static EducationMainNode CreateInstance()
        {
            return (EducationMainNode)FairyGUI.UIPackage.CreateObject("EducationUI", "EducationMainNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            // Children are bound by position, so the package layout must keep the background, the
            // education node and the entrance background at indices 0 to 2.
            aniStatus = GetControllerAt(0);
            mantoBg = (EducationBgNode)GetChildAt(0);
            mainNode = (EducationNode)GetChildAt(1);
            entranceBgNode = (FairyGUI.GComponent)GetChildAt(2);
            showInAni = GetTransitionAt(0);
        }
    }
}
