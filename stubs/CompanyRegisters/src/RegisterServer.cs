// Stand-in (not a real register): the HTTP server on 127.0.0.1 that each register stand-in runs on,
// answering from the companies it holds (Companies).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CompanyRegisters
{
    public abstract class RegisterServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public readonly List<Company> Companies = new List<Company>();

        protected RegisterServer(int port)
        {
            Port = port;
        }

        public int Port { get; private set; }
        public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }
        /// <summary>The address the code is pointed at.</summary>
        public abstract string Url { get; }

        public void Start()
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

        private void Serve(HttpListenerContext context)
        {
            string body;
            int status = 200;
            try
            {
                string request;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) request = reader.ReadToEnd();
                lock (Companies) body = Answer(context.Request, request, ref status);
            }
            catch (Exception ex)
            {
                status = 500;
                body = Fault("soap:Client", ex.Message);
            }
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>The answer to one request (its body given as text); status is 200 unless set.</summary>
        protected abstract string Answer(HttpListenerRequest request, string body, ref int status);

        protected static string Soap(string body)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + body + "</soap:Body></soap:Envelope>";
        }

        protected static string Fault(string code, string text)
        {
            return Soap("<soap:Fault><faultcode>" + Escape(code) + "</faultcode><faultstring>" + Escape(text) + "</faultstring></soap:Fault>");
        }

        protected static string Escape(string text)
        {
            return System.Security.SecurityElement.Escape(text ?? string.Empty);
        }

        /// <summary>True when the wanted text is empty or found in the value, case ignored.</summary>
        protected static bool Matches(string value, string wanted)
        {
            return string.IsNullOrEmpty(wanted) || (value ?? string.Empty).IndexOf(wanted.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
