/*
 * Connects the Facebook SDK to the game. Login hands the profile to UserBaseDataHandler and then
 * fetches friends into MyFriends, raising MyFriendsUpdateEvent. The avatar methods load pictures
 * through UserAvatarDataHander and write the player's own picture to disk. The picture URL from
 * the current login is kept in _playerImgUrl and compared with the URL stored in the DB table to
 * decide whether an upload is needed; it is stored only once the player's own texture has loaded.
 * OnInit picks DB storage and the table, creates MyFriends and loads the stored URL.
 */
using System.Collections.Generic;
using FacebookSignIn;
using GameHTTP;
using UnityEngine;

/// <summary>
/// Facebook sign-in, friends and pictures. The last saved avatar URL is kept in the
/// "facebook" DB table.
/// </summary>
public class FacebookManager : DataHandler<FacebookManager>
{
    /// <summary>
    /// Set only by a login that returned a profile; while null, IsNeedUploadUserPicture and
    /// SaveUploadUserPictureUrl do nothing.
    /// </summary>
    private string _playerImgUrl;
    /// <summary>
    /// Read from "localPlayerImgUrl" in OnLoadUserData; it holds the URL last stored after the
    /// player's picture loaded.
    /// </summary>
    public string LocalSavePlayerImgUrl;

    public Dictionary<string, FacebookFriendData> MyFriends { get; private set; }
    public event OnMyFriendsUpdate MyFriendsUpdateEvent;

    public static bool IsLoggedIn
    {
        get { return FacebookSDK.IsLoggedIn; }
    }

    protected override void OnInit()
    {
        _dataSaveType = DataSaveType.DB;
        _tableName = "facebook";
        MyFriends = new Dictionary<string, FacebookFriendData>();
        // ReloadUserData goes through LoadUserData, which calls OnLoadUserData and so fills
        // LocalSavePlayerImgUrl.
        ReloadUserData();
    }

    protected override void OnLoadUserData()
    {
        LocalSavePlayerImgUrl = DictionaryConvert.stringValue(userData, "localPlayerImgUrl");
    }

    public void InitOrActivate()
    {
        if (!FacebookSDK.IsInitialized)
        {
            // Init runs only when the SDK is not yet initialized, so repeated calls do not
            // initialize it again.
            FacebookSDK.Init();
        }
    }

    /// <summary>
    /// The profile reaches UserBaseDataHandler.SocialLogin; the friend list is fetched after it.
    /// </summary>
    public void Login(bool shareLogin)
    {
        FacebookSDK.LogIn(user =>
        {
            if (user == null)
            {
                // A null user still reaches SocialLogin, with a null profile, and no friend list
                // is fetched.
                DataHandler<UserBaseDataHandler>.Instance.SocialLogin(shareLogin, null);
                return;
            }
            // The picture URL is kept here rather than passed to SocialLogin; the avatar methods
            // read it later.
            _playerImgUrl = user.PictureUrl;
            DataHandler<UserBaseDataHandler>.Instance.SocialLogin(shareLogin, new Dictionary<string, object>
            {
                {"id", user.Id},
                {"name", user.Name},
            });
            FBGraphGetFriends();
        });
    }

    /// <summary>
    /// Signs in with a fixed profile without the SDK.
    /// </summary>
    public void TestLogin()
    {
        // Bypasses the SDK, so _playerImgUrl is unchanged and no friends are fetched.
        DataHandler<UserBaseDataHandler>.Instance.SocialLogin(false, new Dictionary<string, object>
        {
            {"id", "1000000000000002"},
            {"name", "Test Player"},
        });
    }

    public void FBGraphGetFriends()
    {
        if (!IsLoggedIn)
        {
            return;
        }
        FacebookSDK.GetFriends(friends =>
        {
            // The map is rebuilt from scratch on each fetch, keyed by id, so a repeated id keeps
            // its last entry.
            MyFriends.Clear();
            foreach (var friend in friends)
            {
                var data = new FacebookFriendData();
                data.Id = DictionaryConvert.stringValue(friend, "id");
                data.Name = DictionaryConvert.stringValue(friend, "name");
                data.PictureUrl = GraphUtil.DeserializePictureURL(friend);
                MyFriends[data.Id] = data;
            }
            // Subscribers are told only after the whole list is rebuilt.
            if (MyFriendsUpdateEvent != null)
            {
                MyFriendsUpdateEvent();
            }
        });
    }

    /// <summary>
    /// The friend's picture is saved under its platform avatar path.
    /// </summary>
    public void GetFriendPicture(FacebookFriendData friend)
    {
        if (string.IsNullOrEmpty(friend.PictureUrl))
        {
            return;
        }
        UserAvatarData avatar = ConfigHandler<UserAvatarDataHander>.Instance.LoadPlatformAvatarTexture(UserBaseDataHandler.FacebookIdKey, friend.Id, friend.PictureUrl);
        avatar.AutoDelete = true;
        // The result is ignored; only the load itself matters here.
        avatar.DoLoadAvatarTexture(results => { });
    }

    public bool IsNeedUploadUserPicture()
    {
        if (_playerImgUrl == null)
        {
            return false;
        }
        // An upload is needed when this session's URL differs from the stored one, including when
        // nothing was stored yet.
        return LocalSavePlayerImgUrl != _playerImgUrl;
    }

    private void SaveUploadUserPictureUrl()
    {
        if (_playerImgUrl == null)
        {
            return;
        }
        LocalSavePlayerImgUrl = _playerImgUrl;
        SetUserData("localPlayerImgUrl", LocalSavePlayerImgUrl);
    }

    /// <summary>
    /// Uses the cached platform picture when there is one, else downloads the signed-in user's picture.
    /// </summary>
    public void GetUserPicture(string platformKey, string platformId)
    {
        // Picks a source in order: the path of an avatar file already on disk, then this session's
        // URL, then the stored URL. With no file and no login this session, the stored URL is
        // used.
        string url = Global.Instance.CheckPlatformAvatarExists(platformKey, platformId)
            ? Global.Instance.GetPlatformAvatarPath(platformKey, platformId)
            : (string.IsNullOrEmpty(_playerImgUrl) ? LocalSavePlayerImgUrl : _playerImgUrl);
        if (string.IsNullOrEmpty(url))
        {
            // With no source at all, failure is reported at once and nothing is loaded.
            ConfigHandler<UserAvatarDataHander>.Instance.PlatformGetUserPicture(false);
            return;
        }
        UserAvatarData userAvatar = ConfigHandler<UserAvatarDataHander>.Instance.LoadPlatformAvatarTexture(platformKey, platformId, url);
        userAvatar.AutoDelete = true;
        userAvatar.DoLoadAvatarTexture(results =>
        {
            Texture2D texture = DictionaryConvert.objectValue(results, "texture") as Texture2D;
            // The result is reported whether or not the picture belongs to the signed-in player.
            ConfigHandler<UserAvatarDataHander>.Instance.PlatformGetUserPicture(texture != null);
            // Only the signed-in player's own picture is stored: its URL is marked as saved and
            // the PNG is written to the avatar path for their userId.
            if (texture != null && DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.platformId == platformId)
            {
                // This saves "localPlayerImgUrl" to the DB table at once through SetUserData,
                // unless no login happened this session.
                SaveUploadUserPictureUrl();
                string userAvatarPath = Global.Instance.GetUserAvatarPath(ObjectConvert.toString(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId));
                Global.Instance.SaveAvatarImagePath(texture.EncodeToPNG(), userAvatarPath);
            }
        });
    }

    public void LoadAvatarFromURL(string url, GetUserAvatarResult callback)
    {
        if (string.IsNullOrEmpty(url))
        {
            // An empty URL answers at once with null and starts no load.
            callback(null);
            return;
        }
        // A loaded object that is not a Texture reaches the callback as null.
        WWWLoadTextureHelper.LoadTexture(url, texture => callback(texture as Texture));
    }
}
