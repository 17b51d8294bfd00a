// Stand-in for UnityEngine AndroidJavaObject/AndroidJavaClass: the device answers from this machine's culture and time zone,
// and prints what a phone would open.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        static string clipboard = "";
        internal readonly string className;
        internal object value;
        internal readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        string action;

        /// <summary>
        /// The args are ignored in this stub, whereas Unity passes them to the Java constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) => Invoke(methodName, args);
        public ReturnType Call<ReturnType>(string methodName, params object[] args) => (ReturnType)Invoke(methodName, args);
        public void CallStatic(string methodName, params object[] args) => InvokeStatic(methodName, args);
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => (ReturnType)InvokeStatic(methodName, args);
        public FieldType GetStatic<FieldType>(string fieldName) => (FieldType)Static(fieldName);
        /// <summary>
        /// Empty in this stub, whereas Unity's Dispose releases the underlying Java reference.
        /// </summary>
        public void Dispose() { }

        Exception Missing(string member) => new AndroidJavaException($"java.lang.NoSuchMethodError: no method {member} in {className}");

        object Static(string field)
        {
            switch (className + "." + field)
            {
                case "android.content.Intent.ACTION_SENDTO": return "android.intent.action.SENDTO";
                case "android.content.Intent.EXTRA_SUBJECT": return "android.intent.extra.SUBJECT";
                case "android.content.Intent.EXTRA_TEXT": return "android.intent.extra.TEXT";
                case "android.content.Context.TELEPHONY_SERVICE": return "phone";
                case "android.provider.Settings$Secure.ANDROID_ID": return "android_id";
                case "com.unity3d.player.UnityPlayer.currentActivity": return new AndroidJavaObject("android.app.Activity");
            }
            throw Missing(field);
        }

        object InvokeStatic(string method, object[] args)
        {
            switch (className + "." + method)
            {
                case "java.util.Locale.getDefault": return new AndroidJavaObject("java.util.Locale") { value = CultureInfo.CurrentCulture };
                case "java.util.TimeZone.getDefault": return new AndroidJavaObject("java.util.TimeZone") { value = TimeZoneInfo.Local };
                case "android.net.Uri.parse": return new AndroidJavaObject("android.net.Uri") { value = args[0] };
                // Both arguments are ignored here, so any setting that is asked for gives the
                // first 16 characters of SystemInfo.deviceUniqueIdentifier.
                case "android.provider.Settings$Secure.getString": return SystemInfo.deviceUniqueIdentifier.Substring(0, 16);
                case "jp.ne.donuts.uniclipboard.Clipboard.setText": clipboard = (string)args[0]; return null;
                case "jp.ne.donuts.uniclipboard.Clipboard.getText": return clipboard;
            }
            throw Missing(method);
        }

        object Invoke(string method, object[] args)
        {
            if (value is CultureInfo c)
            {
                var region = c.Name.Contains('-') ? new RegionInfo(c.Name) : null;
                switch (method)
                {
                    case "getLanguage": return c.TwoLetterISOLanguageName == "iv" ? "en" : c.TwoLetterISOLanguageName;
                    case "getCountry": return region?.TwoLetterISORegionName ?? "";
                    case "getDisplayLanguage": return c.TwoLetterISOLanguageName == "iv" ? "English" : c.Parent.EnglishName;
                    case "getDisplayCountry": return region?.EnglishName ?? "";
                    case "getDisplayName": return c.TwoLetterISOLanguageName == "iv" ? "English" : c.EnglishName;
                    case "getISO3Language": return c.TwoLetterISOLanguageName == "iv" ? "eng" : c.ThreeLetterISOLanguageName;
                    case "getISO3Country": return region?.ThreeLetterISORegionName ?? "";
                }
            }
            if (value is TimeZoneInfo tz)
            {
                switch (method)
                {
                    case "getRawOffset": return (int)tz.BaseUtcOffset.TotalMilliseconds;
                    case "getDisplayName": return tz.StandardName;
                    // On Windows, TimeZoneInfo.Id is a Windows zone name, unlike Java's
                    // TimeZone.getID, which gives a tz database ID such as Europe/Paris.
                    case "getID": return tz.Id;
                }
            }
            switch (className + "." + method)
            {
                case "android.content.Intent.setAction": action = (string)args[0]; return this;
                case "android.content.Intent.setData": value = args[0]; return this;
                case "android.content.Intent.putExtra": extras[(string)args[0]] = args[1]; return this;
                case "android.app.Activity.getSystemService": return new AndroidJavaObject("android.telephony.TelephonyManager");
                case "android.app.Activity.getContentResolver": return new AndroidJavaObject("android.content.ContentResolver");
                case "android.telephony.TelephonyManager.getDeviceId":
                    throw new AndroidJavaException("java.lang.SecurityException: getDeviceId: The user does not meet the requirements to access device identifiers.");
                case "android.app.Activity.startActivity":
                    var intent = (AndroidJavaObject)args[0];
                    var sb = new StringBuilder($"[Device] startActivity {intent.action} {(intent.value as AndroidJavaObject)?.value}");
                    foreach (var kv in intent.extras) sb.Append($"\n  {kv.Key}: {kv.Value}");
                    Console.WriteLine(sb);
                    return null;
            }
            throw Missing(method);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
