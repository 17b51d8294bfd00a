/*
 * Event arguments that carry a notification name, its source and user info, recycled through a
 * static queue. CreateMessage overwrites a queued instance or builds a new one, and Dispose
 * returns it to the queue. A caller that keeps a message after Dispose may see its fields replaced
 * by a later CreateMessage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameLib.NotificationCenter
{
    public class NotificationMessage : EventArgs
    {
        public static Queue<NotificationMessage> messagePools = new Queue<NotificationMessage>();

        public NotificationMessage(string message, object source, object userInfo)
        {
            SetMessage(message, source, userInfo);
        }

        public string Message { get; private set; }

        public object Source { get; private set; }

        public object UserInfo { get; private set; }

        public static NotificationMessage CreateMessage(string message, object source, object userInfo)
        {
            NotificationMessage notificationMessage;
            if (messagePools.Count >0)
            {
                notificationMessage = messagePools.Dequeue();
                notificationMessage.Reset(message, source, userInfo);   
            }
            else
            {
                notificationMessage = new NotificationMessage(message, source, userInfo);   
            }
            return notificationMessage;
        }

        /// <summary>
        /// 只清空池里的对象
        /// </summary>
        public static void Clear()
        {
            messagePools.Clear();
        }

        private void SetMessage(string message, object source, object userInfo)
        {
            // The properties have private setters, so only this method changes them, for new and
            // reused instances alike.
            Source = source;
            Message = message;
            UserInfo = userInfo;
        }

        private void Reset(string message, object source, object userInfo)
        {
            SetMessage(message,source,userInfo);
        }

        public void Dispose()
        {
            messagePools.Enqueue(this);
        }

    }
}
