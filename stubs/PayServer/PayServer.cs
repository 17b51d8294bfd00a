// Stands in for the game's own server (its "Pay" module, receipt validation) on this machine: an HttpListener
// on loopback that refuses every receipt unless a test's own call sets AcceptReceipts.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace PayServer
{
    public static class PayServerStandIn
    {
        public static bool AcceptReceipts;
        static HttpListener _listener;

        public static void Start(string url)
        {
            if (_listener != null) return;
            _listener = new HttpListener();
            _listener.Prefixes.Add(url);
            _listener.Start();
            Task.Run(Serve);
        }

        public static void Stop()
        {
            _listener?.Close();
            _listener = null;
        }

        static async Task Serve()
        {
            var listener = _listener;
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                using (var reader = new StreamReader(context.Request.InputStream)) reader.ReadToEnd();
                bool pay = context.Request.Url.AbsolutePath.StartsWith("/Pay/");
                string body = pay && AcceptReceipts
                    ? "{\"errorCode\":0,\"errorMsg\":\"\",\"data\":{\"status\":0}}"
                    : "{\"errorCode\":1,\"errorMsg\":\"" + (pay ? "receipt refused" : "unknown module") + "\",\"data\":{}}";
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
