/*
 * Sizes the window to the screen, leaving out iPhone X top and bottom insets. It listens to
 * SceneManager events; a loaded scene records its name and allows closing, and the close
 * notification closes the window only when that name matches the Game scene. Hiding plays
 * showInAni, then disposes and tells PopupManager. Dispose removes the scene handlers and the
 * notification registration.
 */
using FairyGUI;
using GameLib.NotificationCenter;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using LoadingUI;

/// <summary>
/// Loading screen that closes only after the game scene has loaded and a close notification has
/// come.
/// </summary>
public class LoadingWindow : Window
{
    public const string LoadingCloseWindowNotification = "LoadingCloseWindowNotification";
    private SceneName _sceneName;

    private BaseUISource _uiSource;

    public string PackageName { get; set; }

    public string ResourceName { get; set; }

    private bool _canClose;

    private string _closeName;

    private bool _isIPhoneX;

    private LoadingNode _mainNode;

    public LoadingWindow()
    {
        // The close check compares loaded scenes against the Game scene only.
        _sceneName = SceneName.Game;
        _uiSource = new BaseUISource(true, "LoadingBgUI", "LoadingUI", "CommonUI");
        AddUISource(_uiSource);
        PackageName = "LoadingUI";
        ResourceName = "LoadingNode";
    }

    public override void Dispose()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneUnloaded -= OnSceneUnloaded;
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        _uiSource.RemovePackage();
        NotificationCenter.Default.RemoveRegister(LoadingCloseWindowNotification, this);
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        GRoot.inst.modalLayer.alpha = 0.3f;
        modal = true;
        contentPane = UIPackage.CreateObject(PackageName, ResourceName).asCom;
        _isIPhoneX = Common.CheckIsIPhone10();
        if (_isIPhoneX){
            // The pane height loses both insets and the window moves down by the top inset; for a
            // 800-high root with insets 40 and 30, the pane is 730 high at y 40.
            contentPane.SetSize(GRoot.inst.size.x, GRoot.inst.size.y - ScreenParams.IphoneXTopHeight - ScreenParams.IphoneXBottomHeight);
            xy = new Vector2(0, ScreenParams.IphoneXTopHeight);
        }else{
            contentPane.size = GRoot.inst.size;
        }
        _mainNode = contentPane as LoadingNode;
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.sceneUnloaded += OnSceneUnloaded;
        SceneManager.activeSceneChanged += OnActiveSceneChanged;
        NotificationCenter.Default.Register(LoadingCloseWindowNotification, this, delegate (NotificationMessage a){
            // A close before any scene has loaded, or after a scene other than Game, is ignored.
            if (_canClose && _closeName != null && _closeName == ObjectConvert.toString(_sceneName)){
                ClosePopupWindow();
            }
        });
    }

    private void ClosePopupWindow()
    {
        CloseAndDispose();
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // The build index is cast straight to SceneName.
        SceneName sceneName = (SceneName)scene.buildIndex;
        Debug.LogFormat("SceneLoaded buildIndex {0} mode {1}", sceneName, mode);

        // Any loaded scene sets _canClose; the scene name is checked when the close notification
        // arrives.
        _canClose = true;
        _closeName = ObjectConvert.toString(sceneName);
    }

    void OnSceneUnloaded(Scene scene)
    {
        Debug.LogFormat("SceneUnloaded {0}", ((SceneName)scene.buildIndex).ToString());
    }

    void OnActiveSceneChanged(Scene previousScene, Scene scene)
    {
        SceneName sceneName = (SceneName)scene.buildIndex;
        Debug.LogFormat("ActiveSceneChanged from {0} to {1}", ((SceneName)previousScene.buildIndex).ToString(), sceneName);
    }

    protected override void DoShowAnimation()
    {
        OnShown();
    }

    protected override void DoHideAnimation()
    {
        _mainNode.showInAni.Play(() => {
            CloseLoadingWindow();
        });
    }

    private void CloseLoadingWindow()
    {
        Debug.Log("CloseLoadingWindow");
        CloseAndDispose();
        SingletonData<PopupManager>.Instance.CloseLoadingWindow();
    }

    private void CloseAndDispose()
    {
        root.HideWindowImmediately(this, true);
    }
}

public class TransitionType
{
    public const int Scene = 0;
    public const int Window = 1;
}
