/// <summary>
/// Holds the notification names for the user's and a friend's avatar completion.
/// </summary>
public class UserAvatarNotification
{
    public static string UpdateAvatarCompleteNotification = "UpdateAvatarCompleteNotification";

    public static string FriendAvatarCompleteNotification = "FriendAvatarCompleteNotification";
}
