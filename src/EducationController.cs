/*
 * Sets up and tears down the education scene around a FairyGUI UIPanel on the same GameObject.
 * Awake reloads scene settings, spawns the TrashMan prefab and creates the guide layer hidden. It
 * then adds three UI packages, unloads unused assets, builds the panel, publishes it as eduPanel
 * and starts the EducationNode singleton. Start closes the loading and transition windows through
 * notifications, starts music and fixes input and frame rate. OnDestroy reverses Awake, removing
 * exactly the recorded packages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using FairyGUI;
using GameLib.NotificationCenter;

public class EducationController : MonoBehaviour
{
    public static UIPanel eduPanel;
    public const string ResourceName = "EducationAdapterNode";
    private const string PackName = "Education{0}UI";
    /// <summary>
    /// Records every package added in Awake, so that OnDestroy removes exactly that set and then
    /// clears the list.
    /// </summary>
    private List<string> _addPackageList = new List<string>();

    private void Awake()
    {
        Common.PropertyTestLog("Profile EducationController Awake ");

        SingletonData<SettingManager>.Instance.ReloadCurrentSceneData();

        awakeTrashMan();

        Global.Instance.CreateGuideLayerNode();
        Global.Instance.GuideLayer.visible = false;

        Common.PropertyTestLog("Profile EducationController ReloadLevel ");

        _addPackageList.Add("EducationUI");
        _addPackageList.Add("LoadingCommonUI");
        // The third package is named after the current scene; for example, a scene name Main gives
        // EducationMainUI.
        var _packName = string.Format(PackName, SingletonData<SettingManager>.Instance.currentSceneName);
        _addPackageList.Add(_packName);

        foreach (var packageName in _addPackageList)
        {
            CacheManager.AddPackage(packageName);
        }
        Common.PropertyTestLog("Profile EducationController AddPackage ");

        Resources.UnloadUnusedAssets();
        Common.PropertyTestLog("Profile EducationController UnloadUnusedAssets ");
        // Needs a UIPanel on the same GameObject; without one, _panel is null and the next line
        // throws.
        var _panel = GetComponent<UIPanel>();
        _panel.packageName = "EducationUI";
        _panel.componentName = ResourceName;
        _panel.CreateUI();
        eduPanel = _panel;
        EducationUI.EducationNode.Instance.start();
        Common.PropertyTestLog("Profile EducationController CreateUI ");

        Global.Instance.sceneType = GlobalSceneType.SceneTypeEdu;
    }

    private void OnDestroy()
    {
        eduPanel = null;
        GameSoundManager.stopMusic();
        StopAllCoroutines();
        destroyTrashMan();
        foreach(var packageName in _addPackageList)
        {
            CacheManager.RemovePackage(packageName);
        }
        _addPackageList.Clear();
    }

    private void awakeTrashMan()
    {
        var trashManObject = SingletonData<FileUtils>.Instance.LoadFromFile<Transform>("TrashManObject.prefab");
        GameObject trashMan = Instantiate(trashManObject).gameObject;
        TrashMan trashScript = trashMan.GetComponent<TrashMan>();
        Debug.Log("trashMan " + trashScript);
    }

    private void destroyTrashMan()
    {
        if (TrashMan.instance == null)
        {
            return;
        }
        Destroy(TrashMan.instance.gameObject);
        // Clearing the static reference lets later guards, such as the one in LoadingController,
        // see that no instance is left.
        TrashMan.instance = null;
    }

    void Start()
    {
        Common.PropertyTestLog("Profile EducationController Start ");
        NotificationCenter.Default.Post("LoadingCloseWindowNotification");
        NotificationCenter.Default.Post("TransitionCloseWindowNotification");
        Common.PropertyTestLog("Profile EducationController Post Notification ");

        GameSoundManager.playMusic("EducationBGM", 1f);
        Common.PropertyTestLog("Profile EducationController playMusic ");

        Common.PropertyTestLog("Profile EducationController ReloadBuilding ");
        Input.multiTouchEnabled = false;
        Application.targetFrameRate = 60;
    }
}
