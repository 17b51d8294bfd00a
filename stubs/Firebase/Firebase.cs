// Stand-in for the Firebase Unity SDK: app start (reports ready at once), Analytics (prints each event),
// and the Realtime Database types the leaderboard code names (no database is reachable here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    /// <summary>
    /// Imitates Firebase setup, Analytics and Realtime Database types so that calling code compiles
    /// and runs without any Firebase service.
    /// </summary>
    public enum DependencyStatus { Available, UnavailableOther }
    public enum LogLevel { Verbose, Debug, Info, Warning, Error, Assert }

    public sealed class FirebaseApp
    {
        public static LogLevel LogLevel { get; set; } = LogLevel.Info;
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name;
        internal readonly object value;
        public Parameter(string parameterName, string parameterValue) { name = parameterName; value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { name = parameterName; value = parameterValue; }
        public Parameter(string parameterName, double parameterValue) { name = parameterName; value = parameterValue; }
        public override string ToString() => name + "=" + value;
    }

    public static class FirebaseAnalytics
    {
        public const string EventLevelUp = "level_up";
        public const string EventShare = "share";
        public const string ParameterLevel = "level";
        public const string ParameterCurrency = "currency";
        public const string ParameterContentType = "content_type";
        public const string ParameterItemId = "item_id";
        public const string ParameterValue = "value";

        public static void LogEvent(string name, params Parameter[] parameters)
            => Debug.Log("[FirebaseAnalytics] " + name + " {" + string.Join(", ", parameters.Select(p => p.ToString())) + "}");
        public static void SetCurrentScreen(string screenName, string screenClass) => Debug.Log("[FirebaseAnalytics] screen " + screenName + " (" + screenClass + ")");
        public static void SetUserId(string userId) => Debug.Log("[FirebaseAnalytics] user " + userId);
    }
}

namespace Firebase.Database
{
    public class DatabaseError
    {
        public string Message { get; }
        internal DatabaseError(string message) { Message = message; }
    }

    public class DataSnapshot
    {
        public object Value { get; }
        internal DataSnapshot(object value) { Value = value; }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public DatabaseError DatabaseError { get; }
        public DataSnapshot Snapshot { get; }
        internal ValueChangedEventArgs(DataSnapshot snapshot, DatabaseError error) { Snapshot = snapshot; DatabaseError = error; }
    }

    // No database answers here and nothing hands out a reference, so these are never reached.
    public class Query
    {
        internal Query() { }
        static Exception None() => new NotSupportedException("no Firebase Realtime Database here");
        public event EventHandler<ValueChangedEventArgs> ValueChanged { add => throw None(); remove => throw None(); }
        public Task<DataSnapshot> GetValueAsync() => Task.FromException<DataSnapshot>(None());
        public Query OrderByChild(string path) => throw None();
        public Query LimitToLast(int limit) => throw None();
        public Query StartAt(double value) => throw None();
    }

    public class DatabaseReference : Query
    {
        internal DatabaseReference() { }
        /// <summary>
        /// This throws at once, while the real DatabaseReference.Child returns a reference to the
        /// child path.
        /// </summary>
        public DatabaseReference Child(string pathString) => throw new NotSupportedException("no Firebase Realtime Database here");
        public Task SetValueAsync(object value) => Task.FromException(new NotSupportedException("no Firebase Realtime Database here"));
    }
}
