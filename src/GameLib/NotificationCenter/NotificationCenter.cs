/*
 * Dispatches named notifications to registered handlers in registration order. Register appends a
 * receiver, and the RemoveRegister overloads drop receivers. One overload matches name, observer
 * and optionally handler; the other drops every receiver of an observer. Post builds one message,
 * calls each live receiver with that name, then disposes the message.
 */
using System.Collections.Generic;

namespace GameLib.NotificationCenter
{
    public delegate void NotificationDelegate(NotificationMessage msg);

    public class NotificationCenter
    {
        private class Receiver
        {
            public string name;
            public object observer;
            public NotificationDelegate handler;
            public bool removed;
        }

        public static NotificationCenter Default { get; } = new NotificationCenter();

        private readonly List<Receiver> _receivers = new List<Receiver>();

        public void Register(string name, object observer, NotificationDelegate handler)
        {
            // Duplicates are not checked, so the same triple registered twice is called twice per
            // post.
            _receivers.Add(new Receiver { name = name, observer = observer, handler = handler });
        }

        public void RemoveRegister(string name, object observer, NotificationDelegate handler = null)
        {
            // A null handler removes every handler the observer has under name.
            Remove(r => r.name == name && Equals(r.observer, observer) && (handler == null || r.handler == handler));
        }

        public void RemoveRegister(object observer)
        {
            Remove(r => Equals(r.observer, observer));
        }

        private void Remove(System.Predicate<Receiver> match)
        {
            // The assignment also marks each matched receiver as removed, so a Post already
            // walking its snapshot skips receivers dropped by an earlier handler.
            _receivers.RemoveAll(r => r.removed = match(r));
        }

        public void Post(string name, object source = null, object userInfo = null, bool deferred = false)
        {
            NotificationMessage msg = NotificationMessage.CreateMessage(name, source, userInfo);
            // Walks a copy so handlers may register or remove receivers mid-post; receivers added
            // during the post are not called until the next one.
            foreach (Receiver receiver in _receivers.ToArray())
            {
                if (receiver.name == name && !receiver.removed)
                {
                    receiver.handler(msg);
                }
            }
            // The message is disposed once all handlers return, so handlers should not keep it.
            msg.Dispose();
        }
    }
}
