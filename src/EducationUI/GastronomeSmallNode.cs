/*
 * A chef slot button that shows either a chef from config or a social-binding slot. ReloadChefData
 * shows the chef's icon and, when the chef's UI data asks for it, plays the show transition
 * followed by the standby one. ReloadFacebookData turns the slot into the social slot. The static
 * IsFacebookGetChef flag selects one of two modes, both when subscribing and when reloading. When
 * it is false, the slot shows the player's bound avatar and a bonus percentage; when it is true,
 * the slot shows an invite count. Dispose unsubscribes by the same flag test.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using ButtonUI;

namespace EducationUI
{
	public class GastronomeSmallNode : GButton
	{
		public ChefData chefData;
		public bool IsFacebook = false;

		ChefUIData _chefUIData;
		IconMaskNode _iconNode;
		GastronomeButton _buttonNode;
		UserAvatarData _userAvatarData;

		public Controller aniStatus;
		public GButton iconNode;
		public Transition showAni;
		public Transition standbyAni;
		public Transition leaveAni;
		public const string URL = "ui://i5c3g3lsl6xwtadivm";

		public void ReloadChefData(ChefData data)
		{
			// ResetView runs before the null check, so a null chef still clears avatar state
			// without changing the icon.
			ResetView();
			if (data == null) return;
			_iconNode.iconStatus.selectedPage = "normal";
			IsFacebook = false;
			chefData = data;
			_chefUIData = EducationNode.Instance.mainData.getChefUIData(data);
			_iconNode.iconNode.url = _chefUIData.objectConfig.FullUrl;
			// Clearing the flag after starting means the show animation plays once for this chef
			// UI data.
			if (_chefUIData.needPlayeAni)
			{
				aniStatus.selectedIndex = 1;
				// PlayStandbyAni runs when the show transition completes.
				showAni.Play(PlayStandbyAni);
				_chefUIData.needPlayeAni = false;
			}
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			awake();
		}

		public override void Dispose()
		{
			onGObjectDestroy();
			base.Dispose();
		}


		void awake()
		{
			_buttonNode = iconNode as GastronomeButton;
			_iconNode = _buttonNode.iconNode;
			_buttonNode.socialStatus.selectedPage = ControllerDefine.None;
			UserAvatarAwake();
		}

		void onGObjectDestroy()
		{
			UserAvatarOnDestroy();
		}

		void ResetView()
		{
			if (!FacebookAdditionDataHandler.IsFacebookGetChef)
			{
				ClearUserAvatarData();
			}
		}

		void PlayStandbyAni()
		{
			// Plays the standby transition once, with no delay and no callback.
			standbyAni.Play(1, 0, null);
		}

		#region User Avatar
		void UserAvatarAwake()
		{
			if (!FacebookAdditionDataHandler.IsFacebookGetChef)
			{
				DataHandler<UserBaseDataHandler>.Instance.SocialLoginFailEvent += ReloadAvatarData;
				DataHandler<UserBaseDataHandler>.Instance.SocialLoginEndEvent += ReloadAvatarData;
				// Shows the bonus as a truncated whole percentage: BindingAddition 0.155 gives
				// +15%.
				_buttonNode.titleLabel.text = string.Format("+{0}%", ((int)(DataHandler<FacebookAdditionDataHandler>.Instance.BindingAddition * 100)));
				GameLib.NotificationCenter.NotificationCenter.Default.Register(UserAvatarNotification.UpdateAvatarCompleteNotification, this, (message) => ReloadAvatarData());
			}
			else
			{
				DataHandler<FacebookAdditionDataHandler>.Instance.ChangeInviteCountEvent += ReloadAvatarData;
			}
		}

		void UserAvatarOnDestroy()
		{

			if (!FacebookAdditionDataHandler.IsFacebookGetChef)
			{
				DataHandler<UserBaseDataHandler>.Instance.SocialLoginFailEvent -= ReloadAvatarData;
				DataHandler<UserBaseDataHandler>.Instance.SocialLoginEndEvent -= ReloadAvatarData;
				GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister(UserAvatarNotification.UpdateAvatarCompleteNotification, this);
			}
			else
			{
				DataHandler<FacebookAdditionDataHandler>.Instance.ChangeInviteCountEvent -= ReloadAvatarData;
			}
		}

		void ClearUserAvatarData()
		{
			if (_userAvatarData != null)
			{
				ConfigHandler<UserAvatarDataHander>.Instance.RemoveAvatarTextureCallBack(_userAvatarData);
				_userAvatarData = null;
			}
		}

		void ReloadAvatarData()
		{
			// Does nothing unless ReloadFacebookData has marked this slot as social;
			// ReloadChefData clears that mark.
			if (!IsFacebook) return;

			if (!FacebookAdditionDataHandler.IsFacebookGetChef)
			{
				ClearUserAvatarData();
				if (!IsFacebook) return;

				GameBaseUserData userBaseData = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData;
				bool isfacebook = userBaseData.LoginedBindPlatform;
				// Without a bound platform login no avatar loads, and the icon page is left
				// unchanged.
				if (!isfacebook) return;
				_userAvatarData = ConfigHandler<UserAvatarDataHander>.Instance.LoadUserAvatarTexture(userBaseData.userId, "0");

				_iconNode.iconStatus.selectedPage = "user";
				_buttonNode.socialStatus.selectedPage = ControllerDefine.None;
				_userAvatarData.DoLoadAvatarTexture(results =>
				{
					string userId = results.stringValue("userId");
					// Applies the texture only if it belongs to the current player and the slot is
					// still social, since a chef reload in between clears IsFacebook.
					if (userId == DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId)
					{
						Texture2D avatar = results.objectValue("texture") as Texture2D;
						if (avatar != null && IsFacebook)
						{
							Rect rect = new Rect(0, 0, avatar.width, avatar.height);
							_iconNode.iconNode.texture = new NTexture(avatar, rect);
						}
					}
				});
			}
			else
			{
				// In invite mode the title shows progress such as (2/5).
				_buttonNode.titleLabel.text = string.Format("({0}/{1})", DataHandler<FacebookAdditionDataHandler>.Instance.InviteCount, DataHandler<FacebookAdditionDataHandler>.Instance.InviteMaxCount);
			}
		}

		public void ReloadFacebookData()
		{
			ResetView();
			IsFacebook = true;
			if (!FacebookAdditionDataHandler.IsFacebookGetChef)
			{
				// Unbound players see the default icon and a page chosen by social type, while
				// bound players get their avatar loaded.
				bool logined = DataHandler<UserBaseDataHandler>.Instance.CheckBindSocial();
				_iconNode.iconStatus.selectedPage = logined ? "user" : "normal";
				if (logined)
				{
					_buttonNode.socialStatus.selectedPage = ControllerDefine.None;
					ReloadAvatarData();

				}
				else
				{
					_buttonNode.socialStatus.selectedPage = DataHandler<UserBaseDataHandler>.Instance.SocialType;
				}
			}
			else
			{
				_iconNode.iconStatus.selectedPage = "normal";
				_buttonNode.socialStatus.selectedPage = DataHandler<UserBaseDataHandler>.Instance.SocialType;
				ReloadAvatarData();
			}
		}
		#endregion

		public static GastronomeSmallNode CreateInstance()
		{
			return (GastronomeSmallNode)UIPackage.CreateObject("EducationUI", "GastronomeSmallNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			aniStatus = GetControllerAt(0);
			iconNode = (GButton)GetChildAt(0);
			showAni = GetTransitionAt(0);
			standbyAni = GetTransitionAt(1);
			leaveAni = GetTransitionAt(2);
		}
	}
}
