/*
 * Shows one purchasable time prop. reloadView stores the config, computes the reward as the prop's
 * duration times an output rate, and fills the icon, name, reward and price. Tapping buy opens a
 * confirmation window with the price and reward saved by the last reloadView, so reloadView must
 * run before the button is pressed.
 */
using System;
using FairyGUI;

namespace TimePropUI
{
    public class TimePropCellNode : GComponent
    {
        private TimePropConfig _config;
        private double _output;
        private ObjectKeyCount _costCount;
        #region Variable Statement

        #endregion
        #region Parent Override Methods

        public TimePropCellNode() : base() { }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            // The handler is added once, at construction, so reloadView can run many times without
            // stacking handlers.
            this.buyBtn.onClick.Add(this.buyBtnEvent);
        }

        public void reloadView(TimePropConfig config, double output)
        {
            this._config = config;
            // For example, Time 7200 with output 5 gives 36000; that value is shown through
            // toMPString and later passed to the alert window.
            this._output = this._config.Time * output;
            var objectConfig = ObjectDataHandler.Instance.GetObjectConfig("timeProp", config.Id);
            this.iconNode.url = objectConfig.FullUrl;
            var format = Common.LocalizedStringForKey("{0} Hours Time Warp");
            this.nameLabel.text = string.Format(format, DateTimeFormatter.Default.GetFormatString(_config.Time));
            this.goldLabel.text = string.Format("{0} ${1}", Common.LocalizedStringForKey("TimePropGet"), ObjectConvert.toMPString(this._output));
            // Only the first cost of the config's cost id is used; its Count becomes the button
            // text.
            _costCount = CostDataHandler.Instance.GetFirstCost(this._config.CostId);
            this.buyBtn.text = this._costCount.Count.ToString();
        }

        private void buyBtnEvent()
        {
            // Before any reloadView call, _costCount is null and this line throws.
            var window = new TimePropAlertWindow(this._costCount.Count, this._output);
            PopupManager.Instance.ShowWindow(window);
        }

        #endregion
        #region Methods

        public static TimePropCellNode CreateInstance()
        {
            return (TimePropCellNode)UIPackage.CreateObject("TimePropUI", "TimePropCellNode");
        }

        public const string URL = "ui://x256wnb7xl10c";
        public GImage bg1;
        public GImage bg2;
        public GLoader iconNode;
        public GTextField nameLabel;
        public GTextField goldLabel;
        public GButton buyBtn;
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            // Children are read by position 0–5, which must match the published component's child
            // order.
            bg1 = (GImage)(GetChildAt(0));
            bg2 = (GImage)(GetChildAt(1));
            iconNode = (GLoader)(GetChildAt(2));
            nameLabel = (GTextField)(GetChildAt(3));
            goldLabel = (GTextField)(GetChildAt(4));
            buyBtn = (GButton)(GetChildAt(5));
        }

        #endregion
    }
}
