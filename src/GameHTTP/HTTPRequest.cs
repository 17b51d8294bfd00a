/*
 * A request builds its params, starting with the app version, sends itself through
 * WebSocketManager and gets its reply back in Answer. On a connection failure Answer resends until
 * RetryCount extra sends are used. It then reports the failure through the manager when PopupType
 * is not None, and passes the message to HandleResponse, which marks the request finished and
 * raises OnResponse. A server error report carries a Restart callback that sends the whole request
 * again, up to RestartCount times, with the retry count reset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameHTTP
{
    /// <summary>
    /// One request to the game server: module/action plus parameters, answered through OnResponse.
    /// </summary>
    public class HTTPRequest
    {
        public string module;
        public string action;
        public event OnResponse OnResponse;
        public Dictionary<string, object> Params { get; private set; }
        public object userData;
        public bool SetUserIdAsParam;

        public ErrorPopupType PopupType = ErrorPopupType.Restart;
        public bool WaitResponse = true;
        /// <summary>
        /// Seconds before the manager cancels the post and treats it as a connection failure.
        /// </summary>
        public int TimeOut = 15;
        /// <summary>
        /// Extra sends after a connection failure; the default 1 allows two attempts in all.
        /// </summary>
        public int RetryCount = 1;
        public int RestartCount = 1;
        public bool UseFloatConfirm;
        public bool ShowActivityIndicator;
        public float IndicatorDelay = 0.5f;
        public ActivityIndicatorType IndicatorType = ActivityIndicatorType.Always;

        protected ProtocolType _type = ProtocolType.HTTP;
        protected HTTPRequestStatus _status = HTTPRequestStatus.None;
        protected int _currentRetryCount;
        protected int _currentRestartCount;

        protected HTTPRequest()
        {
            // Each request starts with a fresh dictionary holding only "version".
            InitCommonParams();
        }

        public HTTPRequest(string module, string action, OnResponse callback) : this()
        {
            this.module = module;
            this.action = action;
            if (callback != null)
            {
                OnResponse += callback;
            }
            // OnInit runs after module, action and callback are set, so subclasses can add params
            // here.
            OnInit();
        }

        protected virtual void OnInit()
        {
        }

        public void InitCommonParams()
        {
            // Calling this again drops every param set so far.
            Params = new Dictionary<string, object>();
            Params["version"] = Application.version;
        }

        public void SetParams(string key, object value)
        {
            Params[key] = value;
        }

        public void ClearCallback()
        {
            // Removes every subscriber, so a later reply still finishes the request but tells
            // nobody.
            OnResponse = null;
        }

        public void RequestStart()
        {
            var manager = SingletonData<WebSocketManager>.Instance;
            if (SetUserIdAsParam)
            {
                // The id is taken at each send, including restarts, so it follows the current
                // user; it is null when nobody supplies one.
                Params["userId"] = manager.GetUserId();
            }
            _status = HTTPRequestStatus.Requesting;
            manager.Send(this);
        }

        /// <summary>
        /// A send that found no server is tried again up to RetryCount times; errors are shown only
        /// when PopupType asks for it.
        /// </summary>
        internal void Answer(HTTPMessage message, bool connectFailed)
        {
            var manager = SingletonData<WebSocketManager>.Instance;
            // With RetryCount 1, the first failure resends and sets the count to 1; a second
            // failure falls through to error handling.
            if (connectFailed && _currentRetryCount < RetryCount)
            {
                _currentRetryCount++;
                manager.Send(this);
                return;
            }
            if (PopupType != ErrorPopupType.None)
            {
                if (connectFailed)
                {
                    // A connection failure is reported without a restart callback.
                    manager.ConnectFailed();
                }
                else if ((int)message.ErrorCode != 0)
                {
                    // The popup handler gets Restart, yet the error message still reaches
                    // HandleResponse below, so OnResponse fires even when a restart follows.
                    manager.ResponseError(message.ErrorMsg, message.ErrorCode, PopupType, UseFloatConfirm, errorCode => Restart());
                }
            }
            HandleResponse(message);
        }

        void Restart()
        {
            // With RestartCount 1 only one restart happens; a later error's restart does nothing.
            if (_currentRestartCount >= RestartCount)
            {
                return;
            }
            _currentRestartCount++;
            // The retry count is reset so the restarted send gets its full retries again.
            _currentRetryCount = 0;
            RequestStart();
        }

        public virtual void HandleResponse(HTTPMessage message)
        {
            // The request is marked finished before the callback, so the callback sees Finished.
            _status = HTTPRequestStatus.Finished;
            if (OnResponse != null)
            {
                OnResponse(this, message);
            }
        }
    }
}
