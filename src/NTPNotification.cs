/*
 * Holds the notification name that NTPManger posts when the server-zone day rolls over.
 */
using GameLib.NotificationCenter;
using UnityEngine;

public class NTPNotification
{
    public const string PassZeroTime = "PassZeroTimeNotification";
}
