/*
 * Shows the chef selection count and limit as a tip and opens the boost window when tapped.
 * reloadView attaches an EducationData and subscribes to its selectChefEvent, so the text
 * refreshes on each selection, and Dispose unsubscribes.
 */
using FairyGUI;
using GameLib;

namespace ShopUI
{
    public class ChefTipsNode : GComponent
    {
        public GRichTextField titleLabel;
        public const string URL = "ui://5l51tv0ddm91k";
        private EducationData _educationData;
		public override void ConstructFromResource ()
		{
			base.ConstructFromResource ();
			this.onClick.Add (this.touchEvent);
		}
		public override void Dispose ()
		{
			if (_educationData != null)
			{
				_educationData.selectChefEvent -= this.onSelectChefEvent;
			}
			_educationData = null;
			this.onClick.Remove (this.touchEvent);
			base.Dispose ();
		}

		public void reloadView(EducationData educationData)
		{
			_educationData = educationData;
			// Removing the handler before adding it keeps repeated reloadView calls on the same
			// data from subscribing twice.
			_educationData.selectChefEvent -= this.onSelectChefEvent;
			_educationData.selectChefEvent += this.onSelectChefEvent;
			this.onSelectChefEvent();
		}
		private void onSelectChefEvent()
		{
			if (_educationData == null)
			{
				return;
			}

            string desc = Common.LocalizedStringForKey ("Tips:You can select({0}/{1}) chefs, {2} Limit+{3}", true);
			string tmpString = "<img src='ui://CommonUI/VipIcon' width='100' height='100'/>";
			// The four placeholders take the current count, the maximum, an inline VIP icon tag
			// and the subscription chef count, for example 2, 3, the icon, then 1.
			this.titleLabel.text = string.Format(desc, _educationData.currentSelectChefCount, _educationData.maxChefSelectCount, tmpString, _educationData.subscriptionConfig.ChefCount);
		}
		private void touchEvent()
		{
			var window = new BoostWindow ();
			SingletonData<PopupManager>.Instance.ShowWindow (window);
		}

		public static ChefTipsNode CreateInstance ()
		{
			return (ChefTipsNode)UIPackage.CreateObject ("ShopUI", "ChefTipsNode");
		}

		public override void ConstructFromXML (FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML (xml);

			// The title is child index 1; index 0 is not bound.
			titleLabel = (GRichTextField)GetChildAt (1);
		}
    }
}
