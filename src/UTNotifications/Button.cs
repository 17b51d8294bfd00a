/*
 * Holds a notification button's title and optional string-keyed user data exactly as passed to the
 * constructor; userData stays null when omitted.
 */
using System.Collections.Generic;

namespace UTNotifications
{
    public class Button
    {
        public Button(string title, IDictionary<string, string> userData = null)
        {
            this.title = title;
            this.userData = userData;
        }
        public string title;
        public IDictionary<string, string> userData;
    }
}
