/*
 * Delegates and enums shared by requests and the manager; HTTPRequest.Answer treats any error code
 * other than 0 as a failure.
 */
namespace GameHTTP
{
    public delegate void OnResponse(HTTPRequest request, HTTPMessage response);
    public delegate void OnRestart(ServerErrorCode errorCode);

    public enum ProtocolType { HTTP, WebSocket }
    public enum HTTPRequestStatus { None, Requesting, Finished }
    public enum ActivityIndicatorType { Always }
    public enum ErrorPopupType { None, Confirm, Restart, Reload }
    public enum EGameErrorCode { EEC_SUCCESS = 0 }
}
