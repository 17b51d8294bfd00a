/*
 * Shows a chef's icon on a food lid, using a social avatar for person chefs when one can be found.
 * reloadChef takes the icon from config for other chef types. For person chefs, reloadAvatarData
 * resolves a user id from the chef's social id (the player's own or a friend's) and loads the
 * avatar texture asynchronously. Social login events and avatar notifications registered in awake
 * rerun that reload. Dispose removes those registrations before the base dispose.
 */
using FairyGUI;
using FairyGUI.Utils;
using GameLib.NotificationCenter;
using UnityEngine;

namespace EducationUI
{
	public class FoodLidChefNode : GComponent
	{

		ChefData _chefData;
		UserAvatarData _userAvatarData;

		string _url;

		public GLoader bg1;
		public GLoader iconNode;
		public GLoader bg;
		public const string URL = "ui://i5c3g3lsdsuqtadiww";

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
			// Fallback icon chosen by the current social type; it is shown for social chefs and
			// when no texture arrives.
			_url = (DataHandler<UserBaseDataHandler>.Instance.SocialType == "facebook") ? UIPackage.NormalizeURL("ui://CommonUI/FacebookIcon") : UIPackage.NormalizeURL("ui://CommonUI/WeixinIcon");
			DataHandler<UserBaseDataHandler>.Instance.SocialLoginFailEvent += reloadAvatarData;
			DataHandler<UserBaseDataHandler>.Instance.SocialLoginEndEvent += reloadAvatarData;
			NotificationCenter.Default.Register(UserAvatarNotification.UpdateAvatarCompleteNotification, this, (message) => reloadAvatarData());
			NotificationCenter.Default.Register(UserAvatarNotification.FriendAvatarCompleteNotification, this, (message) => reloadAvatarData());
		}

		void reloadAvatarData()
		{
			// Hands any earlier avatar data back to the handler and forgets it before deciding on
			// a new load.
			ClearUserAvatarData();
			if (_chefData == null) return;

			string userId = string.Empty;
			if (_chefData.socialId != null)
			{
				// The player's own social id is used directly, and any other id is looked up among
				// friends. An unknown friend leaves userId empty, so nothing loads.
				if (_chefData.socialId == DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.platformId)
				{
					userId = _chefData.socialId;
				}
				else
				{
					FacebookFriendData data = DataHandler<FacebookManager>.Instance.MyFriends.objectValue(_chefData.socialId, null);
					if (data != null)
					{
						userId = data.Id;
					}
				}
			}
			if (userId == null || userId == string.Empty) return;

			_userAvatarData = ConfigHandler<UserAvatarDataHander>.Instance.LoadUserAvatarTexture(userId, "0");
			_userAvatarData.DoLoadAvatarTexture(results =>
			{
				string resultUserId = results.stringValue("userId");
				// Results for another user are ignored, and a missing texture falls back to the
				// social icon.
				if (resultUserId == userId)
				{
					Texture2D avatar = results.objectValue("texture") as Texture2D;
					if (avatar != null)
					{
						Rect rect = new Rect(0, 0, avatar.width, avatar.height);
						iconNode.texture = new NTexture(avatar, rect);
					}
					else
					{
						iconNode.url = UIPackage.NormalizeURL(_url);
					}
				}
			});
		}

		void onGObjectDestroy()
		{
			DataHandler<UserBaseDataHandler>.Instance.SocialLoginFailEvent -= reloadAvatarData;
			DataHandler<UserBaseDataHandler>.Instance.SocialLoginEndEvent -= reloadAvatarData;
			NotificationCenter.Default.RemoveRegister(UserAvatarNotification.UpdateAvatarCompleteNotification, this);
			NotificationCenter.Default.RemoveRegister(UserAvatarNotification.FriendAvatarCompleteNotification, this);
		}

		void ClearUserAvatarData()
		{
			if (_userAvatarData != null)
			{
				ConfigHandler<UserAvatarDataHander>.Instance.RemoveAvatarTextureCallBack(_userAvatarData);
				_userAvatarData = null;
			}
		}

		public void reloadChef(ChefData chefData)
		{
			_chefData = chefData;
			var chefUIData = EducationNode.Instance.mainData.getChefUIData(chefData);
			if (_chefData.Config.type != ChefType.Person)
			{
				iconNode.url = chefUIData.objectConfig.FullUrl;
			}
			else
			{
				// Shows the fallback icon while the avatar loads; a null social id leaves the
				// current icon.
				if (_chefData.socialId != null) iconNode.url = UIPackage.NormalizeURL(_url);
				reloadAvatarData();
			}
		}

		public static FoodLidChefNode CreateInstance()
		{
			return (FoodLidChefNode)UIPackage.CreateObject("EducationUI", "FoodLidChefNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			bg1 = (GLoader)GetChildAt(0);
			iconNode = (GLoader)GetChildAt(1);
			bg = (GLoader)GetChildAt(2);
		}
	}
}
