/*
 * Builds HTTPRequest objects that travel over the WebSocket protocol. The private constructor
 * stores module, action and an optional callback, then OnInit turns on sending the user id and
 * sets the protocol type. CreateRequest always constructs a new instance. HandleResponse runs the
 * base handling first and then calls Dispose.
 */
using GameLib;
namespace GameHTTP
{
    public class WebSocketRequest : HTTPRequest
    {
        private WebSocketRequest(string module, string action, OnResponse callback)
        {
            SetBase(module, action, callback);
            OnInit();
        }

        public static WebSocketRequest CreateRequest(string module, string action, OnResponse callback)
        {
            WebSocketRequest webSocketRequest = new WebSocketRequest(module, action, callback);
            return webSocketRequest;
        }

        public static void Clear()
        {
            
        }

        protected override void OnInit()
        {
            base.OnInit();
            SetUserIdAsParam = true;
            _type = ProtocolType.WebSocket;
        }

        public void Dispose()
        {
            
        }
        
        private void SetBase(string module, string action, OnResponse callback)
        {
            this.module = module;
            this.action = action;
            
            // A null callback is skipped, so no handler is attached.
            if (callback != null)
            {
                this.OnResponse += callback;
            }
        }

        
        private void Reset(string module, string action, OnResponse callback)
        {
            // Clears earlier handlers first; because SetBase adds with +=, reuse would otherwise
            // stack callbacks.
            ClearCallback();
            SetBase(module, action, callback);
            ResetStatus();
            InitCommonParams();
            // Must follow ResetStatus, which sets SetUserIdAsParam to false.
            SetUserIdAsParam = true;
            _type = ProtocolType.WebSocket;
        }
        
        private void ResetStatus()
        {
            // Defaults: indicator after 0.5, one retry, one restart, timeout 15, counters zero and
            // status None.
            IndicatorDelay = 0.5f;
            ShowActivityIndicator = false;
            WaitResponse = true;
            RetryCount = 1;
            RestartCount = 1;
            TimeOut = 15;
            UseFloatConfirm = false;
            SetUserIdAsParam = false;

            _currentRetryCount = 0;
            _currentRestartCount = 0;
            _status = HTTPRequestStatus.None;

            userData = null;
            IndicatorType = ActivityIndicatorType.Always;
            PopupType = ErrorPopupType.Restart;
        }

        public override void HandleResponse(HTTPMessage message)
        {
            base.HandleResponse(message);
            Dispose();
        }


    }
}
