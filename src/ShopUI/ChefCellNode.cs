/*
 * Renders one chef row of the shop list in one of two modes: a chef loaded by ReloadData, or a
 * social-login slot loaded by ReloadFacebookData, which sets IsFacebook. The btnStatus controller
 * page decides which action button shows. Click handlers read that page or the chef's status, act,
 * and call refreshSelectStatus to update the buttons without a full reload. awake wires the clicks
 * and subscribes to login events and the avatar notification, and Dispose removes the login and
 * avatar subscriptions through onGObjectDestroy. Both reload paths start with ResetView, which
 * clears the mode and any pending avatar load.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using FairyGUI;
using GameLib;
using GameLib.NotificationCenter;
using GameSDK;
using UnityEngine;

namespace ShopUI
{
	public class ChefCellNode : GComponent
	{
		/// <summary>
		/// Page names of the btnStatus controller: ReloadData and refreshSelectStatus choose among
		/// them, and hireBtnEvent compares the current page with them.
		/// </summary>
		private static string GemStatus = "gem";
		private static string LockStatus = "lock";
		private static string ConnectStatus = "connect";
		private static string InvitationStatus = "invitation";
		private static string SelectStatus = "select";
		private static string CancelStatus = "cancel";
		private static string SubscriptionStatus = "subscription";
		private static string ShopStatus = "shop";

		public const string URL = "ui://5l51tv0dqs2wa";

		public Controller btnStatus;
		public Controller hireStatus;
		public GImage  line;
		public ChefNode  iconNode;
		public GTextField  nameLabel;
		public GImage  getIcon;
		public GButton  hireBtn;
		public GButton  gemBtn;
		public GButton  selectBtn;
		public GButton  cancelBtn;
		public ChefLockNode  lockBtn;
		public GButton  subscriptionBtn;
		public InvitationDescNode  invitationDescNode;
		public GGraph  buyGuideNode;
		public GComponent  selectNode;
		public GRichTextField skillDescLabel;
		public GButton shopBtn;

		/// <summary>
		/// Handle of a pending avatar texture load; ClearUserAvatarData unregisters it from the
		/// avatar handler before a new load or a reset.
		/// </summary>
		private UserAvatarData _userAvatarData;
		/// <summary>
		/// True only while the cell shows the social slot: ReloadFacebookData sets it and ResetView
		/// clears it.
		/// </summary>
		public bool IsFacebook = false;
		private ButtonUI.GemCostButton1 _gemBtn;
		private EducationData _mainData;
		private ChefData _data;
		private ChefUIData _uiData;
		private ButtonUI.HireButton _hireBtn;
		private List<ChefUISkillDesc> _skillDescs;

		public ChefCellNode()
		{
		}

		/// <summary>
		/// Subscribes to both login outcomes and to the avatar-update notification;
		/// facebookOnDestroy removes the same three.
		/// </summary>
		void facebookAwake()
		{
			DataHandler<UserBaseDataHandler>.Instance.SocialLoginFailEvent += ReloadFacebookStatus;
			DataHandler<UserBaseDataHandler>.Instance.SocialLoginEndEvent += ReloadFacebookStatus;

			NotificationCenter.Default.Register(UserAvatarNotification.UpdateAvatarCompleteNotification, this, (message) => {
				ReloadAvatarData();
			});
		}

		void facebookOnDestroy()
		{
			DataHandler<UserBaseDataHandler>.Instance.SocialLoginFailEvent -= ReloadFacebookStatus;
			DataHandler<UserBaseDataHandler>.Instance.SocialLoginEndEvent -= ReloadFacebookStatus;
			NotificationCenter.Default.RemoveRegister(UserAvatarNotification.UpdateAvatarCompleteNotification, this, null);
		}

		/// <summary>
		/// Login events reach every cell, so only a cell that is currently in social mode rebuilds
		/// itself.
		/// </summary>
		private void ReloadFacebookStatus()
		{
			if (!IsFacebook)
			{
				return;
			}

			ReloadFacebookData();
		}

		/// <summary>
		/// Does nothing when no load is pending; otherwise removes the texture callback and drops
		/// the reference.
		/// </summary>
		private void ClearUserAvatarData()
		{
			if (_userAvatarData != null)
			{
				ConfigHandler<UserAvatarDataHander>.Instance.RemoveAvatarTextureCallBack(_userAvatarData);
				_userAvatarData = null;
			}
		}

		/// <summary>
		/// Always clears any earlier load first, then starts a new one only in social mode with a
		/// bound platform login, and switches the icon to its unlocked page before the texture
		/// arrives.
		/// </summary>
		private void ReloadAvatarData()
		{
			ClearUserAvatarData();

			if (!IsFacebook)
			{
				return;
			}

			var status = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.LoginedBindPlatform;
			if (status == false) { return; }
			_userAvatarData = ConfigHandler<UserAvatarDataHander>.Instance.LoadUserAvatarTexture(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "0");
			iconNode.unlockStatus.selectedIndex = 1;
			_userAvatarData.DoLoadAvatarTexture((Dictionary<string, object> results) => {

				string userId = results.stringValue<string,object>("userId", null);

				// Only a texture for the logged-in user id is applied, and IsFacebook is checked
				// again because the cell may have been reset to a chef while the texture loaded.
				if (userId == DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId)
				{

					var texture = results.objectValue<string,object>("texture", null) as Texture2D;

					if (texture != null && IsFacebook)
					{
						// The rect covers the whole texture, so the NTexture shows it uncropped.
						var s_v2 = new Rect(0, 0, texture.width, texture.height);
						iconNode.iconNode.texture = new NTexture(texture as Texture, s_v2);
					}
				}
			});
		}

		/// <summary>
		/// Resets first, which clears any earlier avatar load, then shows a platform icon chosen by
		/// SocialType until ReloadAvatarData replaces it with the user's picture. A bound account
		/// gets the invitation page, its user name and the invite boost, and an unbound one gets
		/// the connect page and the binding boost. Each branch builds exactly one skill
		/// description.
		/// </summary>
		public void ReloadFacebookData()
		{
			ResetView();
			IsFacebook = true;
			iconNode.unlockStatus.selectedIndex = 1;
			iconNode.iconNode.url = DataHandler<UserBaseDataHandler>.Instance.SocialType == "facebook" ? UIPackage.NormalizeURL("ui://CommonUI/FacebookIcon") : UIPackage.NormalizeURL("ui://CommonUI/WeixinIcon");
            
			var isSocial = DataHandler<UserBaseDataHandler>.Instance.CheckBindSocial();
			var skillDescs = new List<ChefUISkillDesc>();

			if (isSocial)
			{
				ReloadAvatarData();
				invitationDescNode.socialStatus.selectedPage = DataHandler<UserBaseDataHandler>.Instance.SocialType;
				btnStatus.selectedPage = InvitationStatus;
				nameLabel.text = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userName;

				var bindingAddition = DataHandler<FacebookAdditionDataHandler>.Instance.Addition;

				invitationDescNode.numberLabel.text = DataHandler<FacebookAdditionDataHandler>.Instance.InviteCount.ToString();

				// Both multipliers are shown as whole percents, so InviteAddition 0.05 and a
				// computed addition of 0.15 give x5%=15%. The int casts truncate, so 0.157 shows
				// as 15.
				var originAddition = (int)(DataHandler<FacebookAdditionDataHandler>.Instance.InviteAddition * 100);
				var addition = DataHandler<FacebookAdditionDataHandler>.Instance.GetInviteCountAddition(DataHandler<FacebookAdditionDataHandler>.Instance.InviteCount);
				var intAddition = (int)(addition * 100);
				invitationDescNode.valueLabel.text = string.Format("x{0}%={1}%",originAddition , intAddition);

				var socialSkillDesc = new ChefUISkillDesc();
				var desc = string.Format(Common.LocalizedStringForKey("chefBoostDesc", true), (int)(bindingAddition * 100));
				// The same localized text is sized twice: string1, with size=70 rewritten to 50,
				// is what reloadSkillDesc displays, and string2 uses 140 behind a Boost: prefix.
				socialSkillDesc.string1 = desc.Replace("size=70", "size=50");
				socialSkillDesc.string2 = Common.LocalizedStringForKey("Boost:", true) + desc.Replace("size=70", "size=140");
				skillDescs.Add(socialSkillDesc);
			}
			else
			{
				btnStatus.selectedPage = ConnectStatus;
				nameLabel.text = Common.LocalizedStringForKey("Join the chef", true);

				//chef加成信息，未绑定显示不带加成的facebook顶部加成标签
				var socialSkillDesc = new ChefUISkillDesc();
				var desc = string.Format(Common.LocalizedStringForKey("chefBoostDesc", true), (int)(DataHandler<FacebookAdditionDataHandler>.Instance.BindingAddition * 100));
				socialSkillDesc.string1 = desc.Replace("size=70", "size=50");
				socialSkillDesc.string2 = Common.LocalizedStringForKey("Boost:", true) + desc.Replace("size=70", "size=140");
				skillDescs.Add(socialSkillDesc);
			}

            reloadSkillDesc(skillDescs);
		}

		/// <summary>
		/// Reached from hireBtnEvent while the connect page is shown.
		/// </summary>
		private void ConnectEvent()
		{
			ChannelManager.Instance.Login(0);
		}

		/// <summary>
		/// Shares the localized invite text with the app link, then reports the share with a fixed
		/// source tag.
		/// </summary>
		private void InvitationEvent()
		{
			var message = Common.LocalizedStringForKey("Invite Friend message", true);
			var title = Common.LocalizedStringForKey("Invite Friend", true);
            GameLib.ShareUtil.ShareText(title, message, CommonConfig.GetAppUrl());

			ChannelManager.Instance.TrackingShare (DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "chef_list_invite_friend", 0);
		}

		/// <summary>
		/// True only for a chef at status 2 with config type 2, the same pair for which ReloadData
		/// always shows the gem page. It reads _data, so ReloadData must have run first.
		/// </summary>
		public bool canBuyChef
		{
			get
			{
				return _data.status == 2 && _data.Config.type == 2;
			}
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			awake ();
		}

		public override void Dispose()
		{
			onGObjectDestroy ();
			base.Dispose ();
		}

		/// <summary>
		/// Runs from ConstructFromResource after ConstructFromXML has bound the children. The gem
		/// and hire buttons are used through their ButtonUI subtypes, and the selectNode title is
		/// set once here.
		/// </summary>
		private void awake()
		{
			_mainData = EducationUI.EducationNode.Instance.mainData;

			_gemBtn = this.gemBtn as ButtonUI.GemCostButton1;
			_hireBtn = this.hireBtn as ButtonUI.HireButton;

			_gemBtn.onClick.Add (gemBtnEvent);
			_hireBtn.onClick.Add(hireBtnEvent);
			selectBtn.onClick.Add (selectBtnEvent);
			cancelBtn.onClick.Add (cancelBtnEvent);
			subscriptionBtn.onClick.Add(subscriptionBtnEvent);
            facebookAwake();
			shopBtn.onClick.Add (shopBtnEvent);

			startSkillDesc();

			var selectNodeInstance = (CommonUI.TitleNode4)selectNode;
			selectNodeInstance.titleLabel.text = Common.LocalizedStringForKey("Selected", true);

			iconNode.onClick.Add(iconNodeEvent);
		}

		private void onGObjectDestroy()
		{
			facebookOnDestroy ();
		}

		private void ResetView()
		{
			IsFacebook = false;
			ClearUserAvatarData();
		}

		/// <summary>
		/// Chooses the action page in a fixed priority. Status 3 gives select or cancel; a type-1
		/// chef without an active subscription gives the subscription page. Status 2 then gives
		/// gem, shop or the hire lock depending on config type, and anything else gets the unlock
		/// lock. For example, status 2 with type 3 gives shop, while status 2 with type 1 and an
		/// inactive subscription gives subscription because that check comes first.
		/// </summary>
		public void ReloadData(ChefData data)
		{
			ResetView();

			_data = data;
			_uiData = _mainData.getChefUIData(_data);

			reloadView ();

			// hireStatus ends at index 1 only on the cancel page.
			hireStatus.selectedIndex = 0;

			bool lockStatus = _data.status == 2;
			bool gemStatus = _data.Config.type == 2;
			bool selectStatus = _data.status == 3 && !_data.selected;
			bool cancelStatus = _data.status == 3 && _data.selected;

			if (selectStatus)
			{
				btnStatus.selectedPage = SelectStatus;
				hireStatus.selectedIndex = 0;
			}
			else if (cancelStatus)
			{
				btnStatus.selectedPage = CancelStatus;
				hireStatus.selectedIndex = 1;
			}
            else if (!_mainData.subscriptionIsActive && _data.Config.type == 1)
            {
                btnStatus.selectedPage = SubscriptionStatus;
            }
            else if (lockStatus)
            {
                if (gemStatus)
                {
                    btnStatus.selectedPage = GemStatus;
                }
                else if (_data.Config.type == 3)
                {
                    btnStatus.selectedPage = ShopStatus;
                }
                else
                {
                    // The lock button's tip names the event in which the chef can be hired; the
                    // final branch does the same with the Unlock title.
                    btnStatus.selectedPage = LockStatus;

                    lockBtn.titleLabel.text = Common.LocalizedStringForKey("Hire", true);
                    var eventId = _data.Config.eventId;
                    var eventData = EducationUI.EducationNode.Instance.mainData.getEventUIData(eventId);
                    lockBtn.tipsLabel.text = string.Format(Common.LocalizedStringForKey("in {0}", true), eventData.name);
                }
            }
			else
			{
				btnStatus.selectedPage = LockStatus;

				lockBtn.titleLabel.text = Common.LocalizedStringForKey("Unlock", true);
				var eventId = _data.Config.eventId;
				var eventData = EducationUI.EducationNode.Instance.mainData.getEventUIData(eventId);
				lockBtn.tipsLabel.text = string.Format(Common.LocalizedStringForKey("in {0}", true), eventData.name);
            }

			// The gem price text and the skill lines are set whatever page was chosen.
			gemBtn.text = _uiData.gemString;
			
			reloadSkillDesc(_uiData.skillDescs);
		}

		/// <summary>
		/// The real name and the unlocked icon state show for unlocked chefs and for status-2
		/// chefs, and other chefs get placeholder text. The icon url is cleared only at status 1.
		/// </summary>
		private void reloadView()
		{
			var status = _data.status == 2;

			nameLabel.text = (_uiData.isUnlock || status) ? _uiData.name : Common.LocalizedStringForKey("?????", true);

			iconNode.iconNode.url = _data.status == 1 ? string.Empty : _uiData.objectConfig.FullUrl;

			iconNode.unlockStatus.selectedIndex = (_uiData.isUnlock || status) ? 1 : 0;
		}

		/// <summary>
		/// With enough gems it sets needPlayeAni on the UI data, then spends the gems, unlocks the
		/// chef, hands the data to the popup manager and posts the success notification. Without
		/// enough gems it posts the failure notification and opens the shop product flow.
		/// </summary>
		private void gemBtnEvent()
		{
			if (_mainData.checkGemEnough(_uiData.gem))
			{
				_uiData.needPlayeAni = true;
				_mainData.costGem(_uiData.gem);
				_mainData.unlockChef(_data);
				SingletonData<PopupManager>.Instance.SetBuyChefData(_uiData);
				GuideDataHandler.PostNotification("ShopWindowBuyChefSuccessNotification", null, null);
				refreshSelectStatus();
			}
			else
			{
				GuideDataHandler.PostNotification("ShopWindowBuyChefFailNotification", null, null);
				EducationUI.EducationNode.Instance.shopProductEvent();
			}
		}

		/// <summary>
		/// One hire button serves both social pages, so the current page picks the action; on any
		/// other page a click does nothing.
		/// </summary>
		private void hireBtnEvent()
		{
			if (btnStatus.selectedPage == ConnectStatus)
			{
				this.ConnectEvent();
			}
			else if (btnStatus.selectedPage == InvitationStatus)
			{
				this.InvitationEvent();
			}
		}

		/// <summary>
		/// checkSelectChefCount gates selection against the chef limit; when the limit is reached a
		/// notice shows and nothing changes.
		/// </summary>
		private void selectBtnEvent()
		{
			if (_mainData.checkSelectChefCount())
            {
				_mainData.selectChef(_data, true);
				refreshSelectStatus();
			}
			else
			{
				EducationUI.EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("Chef is full", true), false);
			}
		}

		private void cancelBtnEvent()
		{
			_mainData.selectChef(_data, false);
			refreshSelectStatus();
		}

		private void iconNodeEvent()
		{
			// A chef cell does nothing while no data has been loaded or the chef is at status 1.
			var isLock = _data != null && _data.status == 1;

			// In social mode the invitation window always opens, even when no chef data is loaded.
			if (!IsFacebook && (_data == null || isLock)) { return; }

			if (IsFacebook)
			{
				var window = new FacebookInvitationWindow (null);
				SingletonData<PopupManager>.Instance.ShowWindow(window);
			}
			else
			{
				var window = new GastronomeWindow (_data, null);
				SingletonData<PopupManager>.Instance.ShowWindow(window);
			}
		}

		/// <summary>
		/// Re-reads only the selection state after a click. When the chef is not at status 3, the
		/// page stays unchanged and only hireStatus is reset; so if a gem purchase leaves the
		/// status at 2, the gem page remains.
		/// </summary>
		private void refreshSelectStatus()
		{
            bool selectStatus = _data.status == 3 && !_data.selected;
            bool cancelStatus = _data.status == 3 && _data.selected;

			if (selectStatus)
			{
				btnStatus.selectedPage = SelectStatus;
				hireStatus.selectedIndex = 0;
			}
			else if (cancelStatus)
			{
				btnStatus.selectedPage = CancelStatus;
				hireStatus.selectedIndex = 1;
			}
			else
			{
				hireStatus.selectedIndex = 0;
			}
		}

		private void subscriptionBtnEvent()
		{
            var window = new BoostWindow();
            SingletonData<PopupManager>.Instance.ShowWindow(window);
        }

		private void shopBtnEvent()
		{
			var window = new ShopProductWindow ();
			SingletonData<PopupManager>.Instance.ShowWindow (window);
		}

		private void startSkillDesc()
		{
			skillDescLabel.text = string.Empty;
		}

		/// <summary>
		/// Joins each entry's string1, with its own newlines removed, into one line per entry,
		/// putting a newline between entries but not after the last. Entries A and B give A, a
		/// newline, then B, and an empty list clears the label.
		/// </summary>
		private void reloadSkillDesc(List<ChefUISkillDesc> skillDescs)
		{
			_skillDescs = skillDescs;
			var builder = new StringBuilder();
			int count = 1;
			foreach (var skillDesc in skillDescs)
			{
				var realDesc = skillDesc.string1.Replace("\n", string.Empty);

				builder.Append(realDesc);
				if (count != skillDescs.Count) { builder.Append("\n"); }
				count += 1;
			}
			skillDescLabel.text = builder.ToString();
		}

		public static ChefCellNode CreateInstance()
		{
			return (ChefCellNode)UIPackage.CreateObject("ShopUI","ChefCellNode");
		}

		/// <summary>
		/// Children and controllers are bound by index, so this order has to match the component
		/// layout in the package.
		/// </summary>
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			btnStatus = GetControllerAt(0);
			hireStatus = GetControllerAt(1);
			line = (GImage)GetChildAt(0);
			iconNode = (ChefNode)GetChildAt(1);
			nameLabel = (GTextField)GetChildAt(2);
			getIcon = (GImage)GetChildAt(3);
			hireBtn = (GButton)GetChildAt(4);
			gemBtn = (GButton)GetChildAt(5);
			selectBtn = (GButton)GetChildAt(6);
			cancelBtn = (GButton)GetChildAt(7);
			lockBtn = (ChefLockNode)GetChildAt(8);
			subscriptionBtn = (GButton)GetChildAt(9);
			invitationDescNode = (InvitationDescNode)GetChildAt(10);
			buyGuideNode = (GGraph)GetChildAt(11);
			selectNode = (GComponent)GetChildAt(12);
			skillDescLabel = (GRichTextField)GetChildAt(13);
            shopBtn = (GButton)GetChildAt(14);
		}
	}
}
