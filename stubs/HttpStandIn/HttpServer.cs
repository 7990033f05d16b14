// Stand-in support (not any real service): the HTTP server on 127.0.0.1 that the HTTP stand-ins of
// outside web services (VatNumberCheck, SecureTradingGateway, CompanyRegisters, ExchangeRateFeeds,
// MailingListService, ExchangeServer) run on. Each of those projects compiles this file into its own
// assembly and answers the requests in its own Serve.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace HttpStandIn
{
    public abstract class HttpServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        /// <param name="port">0 picks a free port.</param>
        protected HttpServer(int port)
        {
            Port = port;
        }

        public int Port { get; private set; }
        public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

        public virtual void Start()
        {
            if (Port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                Serve(context);
            }
        }

        /// <summary>Answers one request; called on the server's one thread, a request at a time.</summary>
        protected abstract void Serve(HttpListenerContext context);

        /// <summary>Sends the status and the body (UTF-8, when not null) and ends the response.</summary>
        protected static void Reply(HttpListenerResponse response, int status, string contentType, string body)
        {
            response.StatusCode = status;
            if (body != null)
            {
                var bytes = Encoding.UTF8.GetBytes(body);
                response.ContentType = contentType;
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            response.Close();
        }
    }
}
