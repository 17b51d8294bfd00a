/*
 * Full-screen popup that covers a scene change. On show it hides the other windows. Type 0 first
 * loads the loading scene, whose sceneLoaded callback unloads unused assets and then loads the
 * target scene. Any other type unloads unused assets and finishes directly. _canClose becomes true
 * once a non-loading scene has loaded or the direct path completes. checkCloseWindow closes the
 * window 0.25s later only if it is already true. It runs at the end of the direct path or when
 * TransitionCloseWindowNotification is posted, so the type 0 path waits for that notification.
 * Dispose detaches the scene handlers and the notification.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using TransitionUI;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Spine;
using GameLib.NotificationCenter;

public class TransitionWindow : PopupWindow<TransitionNode>
{
    public const string TransitionCloseWindowNotification = "TransitionCloseWindowNotification";

    int _type = 0;
    bool _canClose = false;
    SceneName _sceneName = SceneName.CookingScene;
    BaseUISource _uiSource;

    public TransitionWindow(SceneName sceneName = SceneName.CookingScene,int type = 0)
    {
        _sceneName = sceneName;
        _type = type;

        _uiSource = new BaseUISource(true, "LoadingBgUI", "TransitionUI");
        Debug.Log($"Profile TransitionWindow Construct {Time.realtimeSinceStartup}");

        this.AddUISource(_uiSource);
        Debug.Log($"Profile TransitionWindow AddUISource {Time.realtimeSinceStartup}");

        ClosePopupTriggerGuide = false;
        PackageName = "TransitionUI";
        ResourceName = "TransitionNode";
        NeedCheckIPhoneX = true;
    }

    public override void Dispose()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
        UnityEngine.SceneManagement.SceneManager.sceneUnloaded -= OnSceneUnloaded;
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        _uiSource.RemovePackage();

        NotificationCenter.Default.RemoveRegister(TransitionCloseWindowNotification,this);

        base.Dispose();
    }

    protected override void OnInit()
    {
        Debug.Log($"Profile TransitionWindow OnInit {Time.realtimeSinceStartup}");

        base.OnInit();
        ProhibitAppQuit = false;
        // The app may not be quit while the transition is shown.
        CanAppQuit = false;
        Debug.Log($"Profile TransitionWindow base OnInit {Time.realtimeSinceStartup}");

        HasBackgroundAlphaChannel = false;

        _canClose = false;

        // The initial page depends on the target; OnShown switches non-cooking targets to
        // "education".
        if (_sceneName == SceneName.CookingScene)
        {
            _mainNode.status.selectedPage = "battle";
        }
        else
        {
            _mainNode.status.selectedPage = "normal";
        }

        // These handlers stay subscribed until Dispose removes them.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
        UnityEngine.SceneManagement.SceneManager.sceneUnloaded += OnSceneUnloaded;
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += OnActiveSceneChanged;

        NotificationCenter.Default.Register(TransitionCloseWindowNotification, this, (msg) =>
        {
            checkCloseWindow();
        });
    }
    protected override void OnShown()
    {
        base.OnShown();
        if (_sceneName == SceneName.CookingScene)
        {
            loadTransition();
        }
        else
        {
            _mainNode.status.selectedPage = "education";
            loadTransition();
        }       
    }

    protected override void DoShowAnimation()
    {
        _mainNode.bg.alpha = 0.8f;
        // The background fades from 0.8 to 1 over 0.1s, then OnShown is invoked from the sequence
        // callback.
        Sequence sequence = this.CreateSequence();
        sequence.Append(_mainNode.bg.DoTweenFade(1, 0.1f, true));
        sequence.AppendCallback(()=>
        {
            this.OnShown();
        });
    }
    protected override void DoHideAnimation()
    {
        _mainNode.bg.alpha = 1;
        Sequence sequence = this.CreateSequence();
        sequence.Append(_mainNode.bg.DoTweenFade(1, 0.1f, true));

        // The window is closed and disposed after the 0.1s background tween.
        sequence.AppendCallback(()=>{
            this.CloseAndDispose();
        });
    }

    void closePopupWindow()
    {
        ClosePopupWindow(false, true);
    }

    void OnSceneUnloaded(Scene scene)
    {
        Debug.Log($"Profile TransitionWindow OnSceneUnloaded {Time.realtimeSinceStartup}");

        // The log casts buildIndex to SceneName, which relies on the enum values matching the
        // build indexes.
        Debug.LogFormat("SceneUnloaded {0}", ((SceneName)scene.buildIndex).ToString());
    }

    void OnActiveSceneChanged(Scene previousScene, Scene scene)
    {
        Debug.Log($"Profile TransitionWindow OnActiveSceneChanged {Time.realtimeSinceStartup}");

        SceneName _scene = (SceneName)scene.buildIndex;
        Debug.LogFormat("ActiveSceneChanged from {0} to {1}", ((SceneName)previousScene.buildIndex).ToString(), _scene);
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        SceneName _scene = (SceneName)scene.buildIndex;
        Debug.Log($"Profile TransitionWindow OnSceneLoaded {Time.realtimeSinceStartup}");

        Debug.LogFormat("SceneLoaded buildIndex {0} mode {1}", _scene, mode);

        // The loading scene is only an intermediate step: unused assets are released before the
        // real target scene is loaded.
        if (_scene == SceneName.LoadingScene)
        {
            Global.Instance.UnloadUnusedAssets(() => 
            {
                Global.Instance.LoadNewScene(_sceneName);
            });
            
        }
        else
        {
            // Any other loaded scene is taken as the target, but closing still waits for
            // checkCloseWindow.
            _canClose = true;
        }
    }

    void loadTransition()
    {
        // Every window except this one is hidden before the scene work starts.
        SingletonData<PopupManager>.Instance.HideAllWindow(this);

        if (_type == 0)
        {
            Global.Instance.LoadNewScene(SceneName.LoadingScene);
        }
        else
        {
            Global.Instance.UnloadUnusedAssets(() =>
            {
                loadNewSceneWindow();
            });
        }
    }
        
    void loadNewSceneWindow()
    {
        // The direct path sets the flag itself, so the check below closes the window.
        _canClose = true;
        if (_sceneName == SceneName.EducationScene)
        {
            GameSoundManager.playMusic("EducationBGM");
        }
        checkCloseWindow();
    }

    void checkCloseWindow()
    {
        // Has no effect while _canClose is false, so a notification that arrives too early is
        // ignored.
        if (_canClose)
        {
            // Both branches close after the same 0.25s interval.
            if (_sceneName == SceneName.CookingScene)
            {
                Sequence sequence = this.CreateSequence();
                sequence.AppendInterval(0.25f);
                sequence.OnComplete(() => 
                {
                    closePopupWindow();
                });
            }
            else
            {
                Sequence sequence = this.CreateSequence();
                sequence.AppendInterval(0.25f);
                sequence.OnComplete(closePopupWindow);
            }
        }
    }
}
