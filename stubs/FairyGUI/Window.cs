// Stands in for FairyGUI's Window, GRoot (the 750x1334 root, windows, modal layer, popups), UIConfig and UIPanel.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Imitates FairyGUI's windowing. A Window loads its UI sources, runs OnInit once and then
    /// OnShown. GRoot keeps the windows, moves the modal layer just under the topmost modal window,
    /// and opens and closes popups.
    /// </summary>
    public delegate void UILoadCallback();

    public interface IUISource
    {
        string fileName { get; set; }
        bool loaded { get; }
        void Load(UILoadCallback callback);
    }

    public class Window : GComponent
    {
        GComponent _contentPane;
        readonly List<IUISource> _uiSources = new List<IUISource>();
        bool _inited, _loading;
        public bool modal { get; set; }

        public Window()
        {
            onAddedToStage.Add(OnAdded);
            onRemovedFromStage.Add(OnHide);
        }

        public void AddUISource(IUISource source) => _uiSources.Add(source);

        public GComponent contentPane
        {
            get => _contentPane;
            set
            {
                if (_contentPane == value) return;
                if (_contentPane != null) RemoveChild(_contentPane);
                _contentPane = value;
                if (value == null) return;
                AddChild(value);
                SetSize(value.width, value.height);
            }
        }

        public bool isShowing => parent != null;
        public void Show() => GRoot.inst.ShowWindow(this);
        public void Hide() { if (isShowing) DoHideAnimation(); }
        public void HideImmediately() => GRoot.inst.HideWindowImmediately(this);

        public void Init()
        {
            if (_inited || _loading) return;
            foreach (IUISource s in _uiSources)
                if (!s.loaded) { s.Load(UILoaded); _loading = true; }
            if (!_loading) InitNow();
        }

        void UILoaded()
        {
            foreach (IUISource s in _uiSources) if (!s.loaded) return;
            _loading = false;
            InitNow();
        }

        void InitNow()
        {
            _inited = true;
            OnInit();
            if (isShowing) DoShowAnimation();
        }

        void OnAdded()
        {
            if (!_inited) Init();
            else DoShowAnimation();
        }

        protected virtual void OnInit() { }
        protected virtual void OnShown() { }
        protected virtual void OnHide() { }
        protected virtual void DoShowAnimation() => OnShown();
        protected virtual void DoHideAnimation() => HideImmediately();

        public override void Dispose()
        {
            if (isShowing) HideImmediately();
            base.Dispose();
        }
    }

    public class GRoot : GComponent
    {
        static GRoot _inst;
        public static GRoot inst
        {
            get
            {
                StageEngine.Check();
                // The size is fixed at 750x1334, whereas FairyGUI sizes GRoot from the screen and
                // content scale.
                if (_inst == null) { _inst = new GRoot(); _inst.SetSize(750, 1334); _inst.name = "GRoot"; }
                return _inst;
            }
        }
        internal static void Drop() => _inst = null;

        GGraph _modalLayer;
        readonly List<GObject> _popups = new List<GObject>();
        public GObject focus { get; set; }

        public GGraph modalLayer
        {
            get
            {
                if (_modalLayer == null)
                {
                    // The layer is left empty, while FairyGUI fills it with
                    // UIConfig.modalLayerColor.
                    _modalLayer = new GGraph { name = "modalLayer" };
                    _modalLayer.SetSize(width, height);
                }
                return _modalLayer;
            }
        }

        public void ShowWindow(Window win)
        {
            AddChild(win);
            AdjustModalLayer();
        }

        public void HideWindowImmediately(Window win) => HideWindowImmediately(win, false);

        public void HideWindowImmediately(Window win, bool dispose)
        {
            if (win.parent == this) RemoveChild(win, dispose);
            else if (dispose) win.Dispose();
            AdjustModalLayer();
        }

        public Window GetTopWindow()
        {
            for (int i = _children.Count - 1; i >= 0; i--)
                if (_children[i] is Window w) return w;
            return null;
        }

        void AdjustModalLayer()
        {
            var layer = modalLayer;
            for (int i = _children.Count - 1; i >= 0; i--)
                if (_children[i] is Window w && w.modal)
                {
                    if (layer.parent == this && GetChildIndex(layer) < i) i--;
                    AddChildAt(layer, i);
                    return;
                }
            if (layer.parent != null) RemoveChild(layer);
        }

        public void ShowPopup(GObject popup, GObject target)
        {
            if (target != null)
            {
                // The popup is always placed below the target's bottom-left corner. FairyGUI moves
                // a popup that would leave the screen, for example above the target.
                Vector2 pt = target.LocalToGlobal(new Vector2(0, target.height));
                popup.xy = pt;
            }
            _popups.Remove(popup);
            _popups.Add(popup);
            AddChild(popup);
        }

        public void HidePopup(GObject popup)
        {
            _popups.Remove(popup);
            if (popup.parent == this) RemoveChild(popup);
        }

        // A touch outside the open popups closes them, as a tap on the stage does.
        internal void ClosePopupsOutside(GObject target)
        {
            foreach (GObject p in _popups.ToArray())
            {
                bool inside = false;
                for (GObject o = target; o != null; o = o.parent) if (o == p) inside = true;
                if (!inside) HidePopup(p);
            }
        }
    }

    public static class UIConfig
    {
        public static string defaultFont = "";
        public static Color modalLayerColor = new Color(0, 0, 0, 0.4f);
        public static int touchDragSensitivity = 10;
        public static int touchScrollSensitivity = 20;
        public static NAudioClip buttonSound;
    }

    // Puts a package's component on GRoot when its scene starts (the main scene's UI).
    public class UIPanel : MonoBehaviour
    {
        public string packageName;
        public string componentName;
        public GComponent ui { get; private set; }

        /// <summary>
        /// This runs only when called, while FairyGUI's UIPanel builds its UI on its own when the
        /// component starts.
        /// </summary>
        public void CreateUI()
        {
            if (ui != null) { ui.Dispose(); ui = null; }
            ui = UIPackage.CreateObject(packageName, componentName).asCom;
            GRoot.inst.AddChildAt(ui, 0);
        }

        void OnDestroy()
        {
            if (ui != null) { ui.Dispose(); ui = null; }
        }
    }
}
