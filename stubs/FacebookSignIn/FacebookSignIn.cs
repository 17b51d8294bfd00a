// Stands in for the Facebook SDK's sign-in and Graph friends calls: login succeeds as a local user with no
// friends.
using System;
using System.Collections.Generic;
using StandIns;
using UnityEngine;

namespace FacebookSignIn
{
    public class SignInUser
    {
        public string Id;
        public string Name;
        public string PictureUrl;
    }

    public static class FacebookSDK
    {
        public static bool IsInitialized { get; private set; }
        public static SignInUser User { get; private set; }
        public static bool IsLoggedIn => User != null;

        public static void Init()
        {
            IsInitialized = true;
        }

        public static void LogIn(Action<SignInUser> done)
        {
            User = new SignInUser { Id = SystemInfo.deviceUniqueIdentifier.Substring(0, 16), Name = Environment.UserName };
            NextFrame.Run(() => done(User));
        }

        public static void GetFriends(Action<List<Dictionary<string, object>>> done)
        {
            NextFrame.Run(() => done(new List<Dictionary<string, object>>()));
        }
    }
}
