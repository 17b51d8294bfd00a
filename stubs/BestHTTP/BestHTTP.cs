// Stand-in for BestHTTP: a small HTTP client over HttpClient. The callback comes on the main thread in a
// later frame (polled by a DontDestroyOnLoad MonoBehaviour); a request that gets no answer ends in Error.
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP.Logger
{
    public enum Loglevels : byte { All, Information, Warning, Error, Exception, None }

    public interface ILogger
    {
        Loglevels Level { get; set; }
    }
}

namespace BestHTTP
{
    public enum HTTPMethods : byte { Get, Head, Post, Put, Delete, Patch }
    public enum HTTPRequestStates { Initial, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPResponse
    {
        public int StatusCode { get; internal set; }
        internal byte[] Data;
        public string DataAsText => Data == null ? null : System.Text.Encoding.UTF8.GetString(Data);
    }

    public static class HTTPManager
    {
        class Log : global::BestHTTP.Logger.ILogger { public global::BestHTTP.Logger.Loglevels Level { get; set; } = global::BestHTTP.Logger.Loglevels.Warning; }
        public static global::BestHTTP.Logger.ILogger Logger { get; } = new Log();
        static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(60);

        static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        static readonly ConcurrentQueue<HTTPRequest> finished = new ConcurrentQueue<HTTPRequest>();
        static Pump pump;

        class Pump : MonoBehaviour
        {
            void Update()
            {
                while (finished.TryDequeue(out var r)) r.Finish();
            }
        }

        internal static void Send(HTTPRequest request)
        {
            if (pump == null || GameObject.Find("[BestHTTP]") != pump.gameObject)
            {
                var go = new GameObject("[BestHTTP]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                pump = go.AddComponent<Pump>();
            }
            request.State = HTTPRequestStates.Processing;
            Task.Run(async () =>
            {
                try
                {
                    using var cts = new System.Threading.CancellationTokenSource(RequestTimeout);
                    // Only the method and Uri are sent, with no body, fields or headers, unlike
                    // BestHTTP, which can send all of these.
                    using var msg = new HttpRequestMessage(new HttpMethod(request.MethodType.ToString().ToUpperInvariant()), request.Uri);
                    using var answer = await client.SendAsync(msg, cts.Token);
                    request.Response = new HTTPResponse { StatusCode = (int)answer.StatusCode, Data = await answer.Content.ReadAsByteArrayAsync() };
                    request.State = HTTPRequestStates.Finished;
                }
                catch (OperationCanceledException e) { request.Exception = e; request.State = HTTPRequestStates.TimedOut; }
                catch (Exception e) { request.Exception = e; request.State = HTTPRequestStates.Error; }
                finished.Enqueue(request);
            });
        }
    }

    public class HTTPRequest
    {
        public Uri Uri { get; }
        public HTTPMethods MethodType { get; }
        readonly OnRequestFinishedDelegate callback;
        public HTTPRequestStates State { get; internal set; }
        public HTTPResponse Response { get; internal set; }
        public Exception Exception { get; internal set; }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback) { Uri = uri; MethodType = methodType; this.callback = callback; }

        public HTTPRequest Send() { HTTPManager.Send(this); return this; }

        internal void Finish()
        {
            if (HTTPManager.Logger.Level <= global::BestHTTP.Logger.Loglevels.Information)
                Debug.Log($"[BestHTTP] {MethodType} {Uri} -> {State} {Response?.StatusCode} {Exception?.Message}");
            callback?.Invoke(this, Response);
        }
    }
}
