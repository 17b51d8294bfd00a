/*
 * First controller of the loading scene. Start sets input, frame rate, FairyGUI defaults and the
 * font, then binds the loading UI and shows its window. OnDestroy removes any TrashMan left
 * behind.
 */
using FairyGUI;
using LoadingUI;
using UnityEngine;

public class LoadingController : MonoBehaviour
{
    void Awake()
    {

    }

    void Start()
    {
        Input.multiTouchEnabled = false;
        Application.targetFrameRate = 60;

        SetDefaultFont();
        UIConfig.modalLayerColor = new Color(0f, 0f, 0f, 1.0f);
        UIConfig.touchScrollSensitivity = 80;
        UIConfig.touchDragSensitivity = 0;
        InitLoading();
    }

    private void SetDefaultFont(string lang = null)
    {
        if (lang == null)
        {
            lang = Common.GetCurrentLanguage();
        }
        if (lang == null || lang == "en")
        {
            UIConfig.defaultFont = "res/Fonts/LinotypeDINNextLTProBoldCondensed";
        }
        else
        {
            UIConfig.defaultFont = "res/Fonts/SourceHanSansCN-Bold";
        }
        UIConfig.defaultFont = "res/Fonts/LinotypeDINNextLTProBoldCondensed";
    }

    private void InitLoading()
    {
        Common.PropertyTestLog("Profile LoadingController InitLoading ");
        // BindAll runs before the LoadingWindow is constructed, so the window's components are
        // created with their bindings registered.
        LoadingUIBinder.BindAll();
        var loadingWindow = new LoadingWindow();
        loadingWindow.Show();
        Common.PropertyTestLog("Profile LoadingController ShowWindow LoadingWindow ");
    }

    private void OnDestroy(){
        destroyTrashMan();
    }

    /// <summary>
    /// Returns when no TrashMan exists; after destroying one, it clears the static reference.
    /// </summary>
    private void destroyTrashMan()
    {
        if (TrashMan.instance == null)
        {
            return;
        }
        Destroy(TrashMan.instance.gameObject);
        TrashMan.instance = null;
    }
}
