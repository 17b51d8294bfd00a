/*
 * Wraps a server reply as an error code, a message and a payload, built either from a parsed reply
 * dictionary or directly from a locally made error code and text.
 */
using System.Collections.Generic;

namespace GameHTTP
{
    /// <summary>
    /// A server reply: {"errorCode": n, "errorMsg": "...", "data": {...}}.
    /// </summary>
    public class HTTPMessage
    {
        protected ServerErrorCode _errorCode;
        protected string _errorMsg;
        protected object _data;

        public HTTPMessage() { }

        public HTTPMessage(Dictionary<string, object> msg)
        {
            Init(msg);
        }

        /// <summary>
        /// Used for local failures, so Data stays null.
        /// </summary>
        public HTTPMessage(ServerErrorCode errorCode, string errorMsg)
        {
            _errorCode = errorCode;
            _errorMsg = errorMsg;
        }

        public ServerErrorCode ErrorCode { get { return _errorCode; } }
        public string ErrorMsg { get { return _errorMsg; } }
        public object Data { get { return _data; } }

        protected virtual void Init(Dictionary<string, object> msg)
        {
            // A reply with no errorCode reads as 0, which Answer treats as success.
            _errorCode = (ServerErrorCode)DictionaryConvert.intValue(msg, "errorCode");
            _errorMsg = DictionaryConvert.stringValue(msg, "errorMsg");
            // The payload is kept as the raw parsed object; a missing key gives null.
            _data = DictionaryConvert.objectValue(msg, "data");
        }
    }
}
