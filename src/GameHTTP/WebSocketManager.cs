/*
 * Sends each request as a JSON POST over one shared HttpClient and waits for it in a coroutine
 * that polls the task every frame, so answers reach requests on the main thread. A request stays
 * in _requests until its task ends, and Clean empties the list. Failed, cancelled and timed-out
 * posts come back as connection failures, and bodies that do not parse as a dictionary come back
 * as decode failures. The user id and error display come from whoever subscribes to the events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GameHTTP
{
    /// <summary>
    /// Carries the game's requests to the server at CommonConfig.ServerUrl (POST {ServerUrl}{module}/{action}
    /// with {"module", "action", "params"}) and hands each reply back on the main thread.
    /// </summary>
    public class WebSocketManager : SingletonData<WebSocketManager>
    {
        /// <summary>
        /// One client is shared by all sends so connections can be reused.
        /// </summary>
        static readonly HttpClient Client = new HttpClient();
        /// <summary>
        /// Requests waiting for an answer; a resend from a retry adds the request again.
        /// </summary>
        readonly List<HTTPRequest> _requests = new List<HTTPRequest>();

        public event Func<string> GetUserIdEvent;
        public event Action<string, ServerErrorCode, ErrorPopupType, bool, OnRestart> ResponseErrorEvent;
        public event Action ConnectFailEvent;

        internal string GetUserId()
        {
            // Null when nobody subscribed; with several subscribers the last one's return value is
            // used.
            return GetUserIdEvent != null ? GetUserIdEvent() : null;
        }

        internal void Send(HTTPRequest request)
        {
            var body = new Dictionary<string, object> {
                { "module", request.module },
                { "action", request.action },
                { "params", request.Params },
            };
            string url = CommonConfig.ServerUrl + request.module + "/" + request.action;
            // The post starts when Post is called; the coroutine only watches the task.
            Task<string> task = Post(url, JsonParse.SerializeObject(body), request.TimeOut);
            // Listed before the coroutine starts, and removed by it once the task ends.
            _requests.Add(request);
            CoroutineUtils.Instance.StartCoroutine(WaitAnswer(request, task));
        }

        static async Task<string> Post(string url, string json, int timeOut)
        {
            // When the timeout fires, PostAsync is cancelled and the task ends as cancelled.
            using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeOut)))
            {
                var reply = await Client.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json"), cts.Token);
                // A non-success HTTP status throws, so it reaches WaitAnswer as a faulted task and
                // counts as a connection failure.
                reply.EnsureSuccessStatusCode();
                return await reply.Content.ReadAsStringAsync();
            }
        }

        IEnumerator WaitAnswer(HTTPRequest request, Task<string> task)
        {
            while (!task.IsCompleted)
            {
                // Waits one frame between checks.
                yield return null;
            }
            // A request dropped by Clean is not answered.
            if (!_requests.Remove(request))
            {
                yield break;
            }
            if (task.IsFaulted || task.IsCanceled)
            {
                // Faults and timeouts are both answered with connectFailed true, which is what
                // allows a retry.
                request.Answer(new HTTPMessage(ServerErrorCode.MESSAGE_DECODE_FAIL, "connect failed"), true);
                yield break;
            }
            // Reached only for tasks that completed normally, so Result returns the body text
            // without blocking.
            var msg = JsonParse.DeserializeObject<Dictionary<string, object>>(task.Result);
            // An unparsable body is answered with connectFailed false, so it is not retried and
            // goes to the server error path.
            request.Answer(msg == null ? new HTTPMessage(ServerErrorCode.MESSAGE_DECODE_FAIL, "Message decode failed") : new HTTPMessage(msg), false);
        }

        internal void ConnectFailed()
        {
            if (ConnectFailEvent != null)
            {
                ConnectFailEvent();
            }
        }

        internal void ResponseError(string title, ServerErrorCode errorCode, ErrorPopupType popupType, bool useFloatConfirm, OnRestart action)
        {
            if (ResponseErrorEvent != null)
            {
                ResponseErrorEvent(title, errorCode, popupType, useFloatConfirm, action);
            }
        }

        public void Clean()
        {
            // Posts already sent keep running; only their answers are dropped.
            _requests.Clear();
        }
    }
}
