/*
 * A FairyGUI list cell that shows one chef's first skill description and the social-network user
 * tied to that chef, with an avatar fetched asynchronously. reloadChef fills the labels and the
 * two controllers, then calls reloadAvatarData. That method finds a user id, either the player's
 * own platform id or an entry in the friends table, and asks the avatar handler for a texture. The
 * same reload runs again on social login end or failure and on the two avatar notifications. awake
 * registers these on construction, and Dispose removes them through onGObjectDestroy.
 */
using System.Collections.Generic;

namespace FacebookUI
{
    public class FacebookInvitationCellNode : FairyGUI.GComponent
    {
        /// <summary>
        /// Stays null until reloadChef runs; reloadAvatarData returns early while it is null.
        /// </summary>
        ChefData _chefData;
        /// <summary>
        /// Slot position: 0 is the player's own slot, and any other value is a friend slot whose
        /// number appears in the default label.
        /// </summary>
        int _index;
        /// <summary>
        /// The avatar request currently in flight, handed back to the handler by
        /// ClearUserAvatarData before any new request.
        /// </summary>
        UserAvatarData _userAvatarData;

        /// <summary>
        /// Fallback icon URL, chosen once in awake and used whenever no avatar texture is shown.
        /// </summary>
        string _url;

        public const string URL = "ui://03iy8gtlip8g9";

        public FairyGUI.Controller connectStatus;
        public FairyGUI.Controller hasUserStatus;
        public FairyGUI.GLoader bg;
        public FairyGUI.GImage bg2;
        public FairyGUI.GLoader avatarIcon;
        public FairyGUI.GTextField tipsLael;
        public FairyGUI.GTextField nameLabel;
        public FairyGUI.GTextField descLabel;

        public FacebookInvitationCellNode()
        {
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            // awake runs after the base construction, so the child fields bound in
            // ConstructFromXML are available to it.
            awake();
        }

        public override void Dispose()
        {
            // Unregisters first, so no event or notification reaches this cell once base.Dispose
            // has torn it down.
            onGObjectDestroy();

            base.Dispose();
        }

        void awake()
        {
            // SocialType "facebook" selects the Facebook icon and any other value selects the
            // Weixin icon; this is evaluated only here, so the choice is fixed for the cell's
            // lifetime.
            _url = DataHandler<UserBaseDataHandler>.Instance.SocialType == "facebook" ? FairyGUI.UIPackage.NormalizeURL("ui://CommonUI/FacebookIcon") : FairyGUI.UIPackage.NormalizeURL("ui://CommonUI/WeixinIcon");

            // Each subscription here is paired with a removal in onGObjectDestroy, so any change
            // must be mirrored there.
            DataHandler<UserBaseDataHandler>.Instance.SocialLoginFailEvent += reloadAvatarData;
            DataHandler<UserBaseDataHandler>.Instance.SocialLoginEndEvent += reloadAvatarData;
            // The notification payload is ignored and each one simply repeats the avatar lookup
            // for the current chef.
            GameLib.NotificationCenter.NotificationCenter.Default.Register(UserAvatarNotification.UpdateAvatarCompleteNotification, this, notification =>
            {
                reloadAvatarData();
            });
            GameLib.NotificationCenter.NotificationCenter.Default.Register(UserAvatarNotification.FriendAvatarCompleteNotification, this, notification =>
            {
                reloadAvatarData();
            });
        }

        void reloadAvatarData()
        {
            // Hands back the previous request before anything else, including when the method then
            // returns early for a missing chef or user id.
            ClearUserAvatarData();

            if (_chefData == null)
                return;
            string userId = string.Empty;
            if (_chefData.socialId != null)
            {
                // The player's own id is used as is, while a friend id is looked up in MyFriends
                // and replaced by that friend's Id.
                if (_chefData.socialId == DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.platformId)
                {
                    userId = _chefData.socialId;
                }
                else
                {
                    FacebookFriendData data = DataHandler<FacebookManager>.Instance.MyFriends.objectValue(_chefData.socialId) as FacebookFriendData;
                    if(data != null)
                    {
                        userId = data.Id;
                    }
                }
            }
            // An empty id arises when socialId is null or the friend is not in MyFriends; the icon
            // is then left unchanged.
            if (userId == null || userId == string.Empty)
                return;
            
            _userAvatarData = ConfigHandler<UserAvatarDataHander>.Instance.LoadUserAvatarTexture(userId);
            _userAvatarData.DoLoadAvatarTexture(delegate(Dictionary<string, object> results)
            {
                // The callback checks the returned userId against the captured one, so a result
                // for a different user leaves the icon untouched.
                string chekcUserId = results.stringValue("userId");
                if (chekcUserId == userId)
                {
                    UnityEngine.Texture2D texture = results.objectValue("texture") as UnityEngine.Texture2D;
                    if (texture != null)
                    {
                        // The rect covers the whole texture, so a 128x128 avatar gives a rect of
                        // (0, 0, 128, 128).
                        UnityEngine.Rect rect = new UnityEngine.Rect(0f, 0f, texture.width, texture.height);
                        avatarIcon.texture = new FairyGUI.NTexture(texture, rect);
                    }
                    else
                    {
                        // A result with no texture falls back to the platform icon.
                        avatarIcon.url = FairyGUI.UIPackage.NormalizeURL(_url);
                    }
                }
            });
        }

        /// <summary>
        /// Must undo exactly what awake registered.
        /// </summary>
        void onGObjectDestroy()
        {
            DataHandler<UserBaseDataHandler>.Instance.SocialLoginFailEvent -= reloadAvatarData;
            DataHandler<UserBaseDataHandler>.Instance.SocialLoginEndEvent -= reloadAvatarData;
            GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister(UserAvatarNotification.UpdateAvatarCompleteNotification, this);
            GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister(UserAvatarNotification.FriendAvatarCompleteNotification, this);
        }

        void ClearUserAvatarData()
        {
            if (_userAvatarData != null)
            {
                ConfigHandler<UserAvatarDataHander>.Instance.RemoveAvatarTextureCallBack(_userAvatarData);
                _userAvatarData = null;
            }
        }

        /// <summary>
        /// Puts the cell in a default disconnected state, switches to connected when a matching
        /// user is found, and finally requests the avatar.
        /// </summary>
        public void reloadChef(ChefData chefData, int index)
        {
            _chefData = chefData;
            _index = index;

            ChefUIData chefUIData = EducationUI.EducationNode.Instance.mainData.getChefUIData(chefData);
            // Assumes the chef has at least one skill description.
            string theStr = chefUIData.skillDescs[0].string1;
            // Every "size=50" becomes "size=65" and line breaks are removed, so "size=50 a\nb"
            // becomes "size=65 ab".
            theStr = theStr.Replace("size=50", "size=65");
            theStr = theStr.Replace("\n", string.Empty);
            descLabel.text = theStr;

            // Resets the controllers and the icon first, so a reused cell never keeps the previous
            // chef's state.
            connectStatus.selectedIndex = 0;
            hasUserStatus.selectedIndex = 0;

            avatarIcon.url = FairyGUI.UIPackage.NormalizeURL(_url);
            
            if (_index == 0)
            {
                // Slot 0 counts as connected only when the chef's socialId equals the player's
                // platformId.
                if (_chefData.socialId != null && _chefData.socialId == DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.platformId)
                {
                    nameLabel.text = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userName;
                    connectStatus.selectedIndex = 1;
                    hasUserStatus.selectedIndex = 1;
                }
                else
                {
                    nameLabel.text = Common.LocalizedStringForKey("Facebook Connect");
                    connectStatus.selectedIndex = 0;
                    hasUserStatus.selectedIndex = 0;
                }
            }
            else
            {
                // The default label formats the slot number, so index 3 gives the localized "{0}
                // friends" with 3 filled in; a friend found in MyFriends replaces it with the
                // friend's name.
                nameLabel.text = string.Format(Common.LocalizedStringForKey("{0} friends"), _index);
                connectStatus.selectedIndex = 0;
                hasUserStatus.selectedIndex = 0;

                if (_chefData.socialId != null)
                {
                    FacebookFriendData friendData = DataHandler<FacebookManager>.Instance.MyFriends.objectValue(_chefData.socialId) as FacebookFriendData;
                    if (friendData != null)
                    {
                        nameLabel.text = friendData.Name;
                        connectStatus.selectedIndex = 1;
                        hasUserStatus.selectedIndex = 1;
                    }
                }
            }

            // Runs last, after the connection state has been decided.
            reloadAvatarData();
        }

        public static FacebookInvitationCellNode CreateInstance()
        {
            return (FacebookInvitationCellNode)FairyGUI.UIPackage.CreateObject("FacebookUI", "FacebookInvitationCellNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Controllers and children are bound by index, so these lines must follow the order of
            // the component layout.
            connectStatus = GetControllerAt(0);
            hasUserStatus = GetControllerAt(1);
            bg = (FairyGUI.GLoader)GetChildAt(0);
            bg2 = (FairyGUI.GImage)GetChildAt(1);
            avatarIcon = (FairyGUI.GLoader)GetChildAt(2);
            tipsLael = (FairyGUI.GTextField)GetChildAt(3);
            nameLabel = (FairyGUI.GTextField)GetChildAt(4);
            descLabel = (FairyGUI.GTextField)GetChildAt(5);
        }
    }
}
